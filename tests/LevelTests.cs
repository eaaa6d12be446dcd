/*
 * Plays the desert level through the shared command driver, feeding axis input, taps and waits,
 * then reads the scene back by object path and from saved progress. Tests that need stored
 * settings write them through Prefs and call Restart before ToLevel, so the fresh boot reads them.
 * The other tests start from the cleared progress the base class sets up.
 */
using System.Linq;
using Calretro.Game;
using Calretro.Game.Car;
using Calretro.Game.Car.Guns;
using Calretro.Game.Enemy;
using Calretro.Game.MyCamera;
using Calretro.Game.UI;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LevelTests : Play
    {
        /// <summary>
        /// Read on every use, since a retry loads a level whose new car takes the instance's place,
        /// as the game over test shows with its saved first car.
        /// </summary>
        static Car Car { get { return Car.instance; } }

        /// <summary>Puts a zombie under the car, as if the car ran into it, and lets it land.</summary>
        static void RunOverAZombie()
        {
            Assert.True(WaitUntil(() => Object.FindObjectsOfType<ZombieEnemy>().Length > 0, 5));
            ZombieEnemy zombie = Object.FindObjectsOfType<ZombieEnemy>()[0];
            zombie.transform.position = Car.transform.position;
            Do("wait 0.05");
            // Uses == rather than Assert.Null, because a destroyed Unity object compares equal to
            // null only through Unity's overloaded operator while the reference itself stays set.
            Assert.True(zombie == null);
        }

        /// <summary>
        /// Saves gun 1 as attached with the item's extra ammo fraction, then restarts so the level
        /// is entered with that loadout. The counters here put a plain gun at 40 rounds, 39 after
        /// one shot, so 0.25 extra shows 50.
        /// </summary>
        static void OwnGun(float extraAmmo = 0)
        {
            Prefs.gAttach = 1;
            Prefs.iIncluded = extraAmmo;
            Restart();
            ToLevel();
        }

        [Fact]
        public void AxesSteerAndPowerTheCarAndTheCameraFollowsIt()
        {
            ToLevel();
            Transform camera = Find("Main Camera").transform;
            Do("axis Vertical 1", "wait 2");
            Vector3 p = Car.transform.position;
            Assert.True(p.z > 3);
            // Body speed in metres per second times 3.6 gives km/h: at 10 m/s that is 36, so the
            // car's reading must lie within 34.5 to 37.5.
            float bodyKmh = Car.rigidbody.velocity.magnitude * 3.6f;
            Assert.InRange(Car.CurrentSpeed, bodyKmh - 1.5f, bodyKmh + 1.5f);
            Assert.Equal(p.x, camera.position.x, 3);
            Assert.Equal(p.z - 10, camera.position.z, 3);

            Do("axis Horizontal 1", "wait 1");
            Assert.True(Car.transform.position.x > p.x + 0.3f);
            Assert.True(Quaternion.Angle(Quaternion.identity, Find("Car/car").transform.localRotation) > 1);
            Assert.NotEqual(Quaternion.identity, Find("Car/WheelTransform/FL").transform.localRotation);
        }

        [Fact]
        public void WheelsBrakeAndSteerByTheRules()
        {
            ToLevel();
            WheelCollider front = Get<WheelCollider>("Car/WheelColliders/FL");
            WheelCollider rear = Get<WheelCollider>("Car/WheelColliders/RL");
            // Steering from a standstill with no throttle brakes the rear wheels by
            // decellarationSpeed and puts the low-speed steer angle on the front wheels.
            Do("axis Horizontal 1", "wait 0.05");
            Assert.Equal(Car.decellarationSpeed, rear.brakeTorque);
            Assert.Equal(Car.lowSpeedSteerAngel, front.steerAngle, 3);

            Do("axis Horizontal 0", "axis Vertical 1", "wait 2");
            Assert.Equal(0, rear.brakeTorque);
            Assert.Equal(Car.maxTorque, front.motorTorque);
            Do("axis Vertical -1", "wait 0.05");
            Assert.Equal(Car.maxBrakeTorque, rear.brakeTorque);

            Car.topSpeed = 5;
            Do("axis Vertical 1", "wait 0.5");
            Assert.Equal(0, front.motorTorque);
        }

        [Fact]
        public void RunningOverAZombieCountsAHitAndANewOneTakesItsPlace()
        {
            // A saved best of 1 means the first hit only ties it, so new_hiscore stays hidden. The
            // second hit beats it, which shows new_hiscore and saves 2.
            Prefs.SetBestCountInLevel("level_desert", 1);
            Restart();
            ToLevel();
            Do("axis Vertical 1");
            RunOverAZombie();
            Assert.Equal("1", TextAt("UI/UI_Hits/frame/counter_hits"));
            Assert.False(Active("UI/UI_Hits/new_hiscore"));
            Assert.True(Get<AudioSource>("Car/sound").isPlaying);
            int zombies = Object.FindObjectsOfType<ZombieEnemy>().Length;
            Assert.True(WaitUntil(() => Object.FindObjectsOfType<ZombieEnemy>().Length > zombies, 2));

            RunOverAZombie();
            Assert.Equal("2", TextAt("UI/UI_Hits/frame/counter_hits"));
            Assert.True(Active("UI/UI_Hits/new_hiscore"));
            Assert.Equal(2, Prefs.allHitCount);
            Assert.Equal(2, Prefs.GetBestCountInLevel("level_desert"));
        }

        [Fact]
        public void TheAttachedGunShootsZombiesWithItsItemsExtraAmmoAndHeats()
        {
            OwnGun(0.25f);
            Assert.True(Active("UI/UI_Ammo"));
            Assert.Equal("50", TextAt("UI/UI_Ammo/frame/counter_ammo"));
            Do("axis Vertical 1");
            Assert.True(WaitUntil(() => TextAt("UI/UI_Ammo/frame/counter_ammo") == "49", 5));
            // One shot leaves the heat bar at 0.08. Bullets still in flight plus hits then
            // exceeding one show that the gun kept firing.
            Assert.Equal(0.08f, Find("UI/UI_Heat/frame/bar").transform.localScale.x, 2);
            Assert.True(WaitUntil(() => Prefs.allHitCount > 0, 3));
            Assert.True(Object.FindObjectsOfType<Bullet>().Length + Prefs.allHitCount > 1);

            Car.OnCompleteAmmunition();
            Assert.Equal("50", TextAt("UI/UI_Ammo/frame/counter_ammo"));
        }

        [Fact]
        public void TheHeatSinkHalvesTheHeatOfAShot()
        {
            // The heat sink is unlocked through a throwaway shop row before OwnGun restarts, so
            // the level reads it. One shot then costs 0.04 heat, half the 0.08 above.
            Prefs.UnlockHeatsink(new GameObject("row").AddComponent<Calretro.Game.UI.MenuMain.Shop.UIItemHeadsink>());
            OwnGun();
            Do("axis Vertical 1");
            Assert.True(WaitUntil(() => TextAt("UI/UI_Ammo/frame/counter_ammo") == "39", 5));
            Assert.Equal(0.04f, Find("UI/UI_Heat/frame/bar").transform.localScale.x, 2);
        }

        [Fact]
        public void AtFullHeatTheGunStopsForItsCoolDown()
        {
            OwnGun();
            // At 0.6 heat per shot, the second shot takes heat to 1.2, past full. Firing therefore
            // stops at 38 rounds, and the bar must cool below half within 1.5 seconds.
            Get<Gun>("Car/Guns/1").heatPerShot = 0.6f;
            Do("axis Vertical 1");
            Assert.True(WaitUntil(() => TextAt("UI/UI_Ammo/frame/counter_ammo") == "38", 6));
            Do("wait 1.5");
            Assert.Equal("38", TextAt("UI/UI_Ammo/frame/counter_ammo"));
            Assert.True(Find("UI/UI_Heat/frame/bar").transform.localScale.x < 0.5f);
            // Puts a zombie 5 units ahead of the car and 5 to its right, giving the gun a target
            // once the cool-down ends.
            Object.FindObjectOfType<ZombieEnemy>().transform.position = Car.transform.position + Car.transform.right * 5 + Car.transform.forward * 5;
            Assert.True(WaitUntil(() => TextAt("UI/UI_Ammo/frame/counter_ammo") == "37", 1.5f));
        }

        [Fact]
        public void WithNoGunAttachedTheGunHudStaysHidden()
        {
            ToLevel();
            Assert.False(Active("UI/UI_Ammo"));
            Assert.False(Active("UI/UI_Heat"));
            Assert.False(Active("Car/Guns/1"));
        }

        [Fact]
        public void PropsArePlacedApartAndTheGroundsEffectShowsUnderTheCar()
        {
            ToLevel();
            // There must be one to six barrels, lying within x -14..14 and z 21..39, and each pair
            // must differ by at least 2 on x or on z.
            Vector3[] barrels = Object.FindObjectsOfType<UnitBase>().Where(u => u.name == "barrel(Clone)").Select(u => u.transform.position).ToArray();
            Assert.InRange(barrels.Length, 1, 6);
            foreach (Vector3 b in barrels)
            {
                Assert.InRange(b.x, -14, 14);
                Assert.InRange(b.z, 21, 39);
                Assert.All(barrels.Where(o => o != b), o => Assert.True(Mathf.Abs(o.x - b.x) >= 2 || Mathf.Abs(o.z - b.z) >= 2));
            }
            Vector3 crate = Find("crate(Clone)").transform.position, rock = Find("rock(Clone)").transform.position;
            Vector3[] points = Enumerable.Range(1, 4).Select(i => Find("Placer/" + i).transform.position).ToArray();
            Assert.Contains(crate, points);
            Assert.Contains(rock, points);
            Assert.NotEqual(crate, rock);

            Assert.True(Get<ParticleSystem>("Car/FallOutUnder/side left/sand").enableEmission);
            Assert.True(Get<ParticleSystem>("Car/FallOutUnder/side right/sand").enableEmission);
            Assert.False(Get<ParticleSystem>("Car/FallOutUnder/side left/concrete").enableEmission);
        }

        [Fact]
        public void AWallEndsTheRunWithAShakeAndTheGameOverPanelASecondLater()
        {
            OwnGun();
            Do("axis Vertical 1");
            // With full throttle the car dies within twelve seconds. The shake moves the camera
            // off its resting height of 15 and brings it back by 0.35 seconds after death.
            Assert.True(WaitUntil(() => Car.IsDie, 12));
            Do("wait 0.05");
            Assert.NotNull(Object.FindObjectOfType<CameraShake>());
            Assert.NotEqual(15f, Find("Main Camera").transform.position.y);
            Do("wait 0.3");
            Assert.Equal(15f, Find("Main Camera").transform.position.y, 3);
            // The car model is hidden, and the game over panel is still hidden at 0.35 seconds but
            // shows by 1.15.
            Assert.False(Active("Car/car"));
            Assert.False(Active("UI/Gameover"));
            Do("wait 0.8");
            Assert.True(Active("UI/Gameover"));
            Assert.Contains("Admob banner shown", printed.ToString());
            Assert.True(Get<Animator>("UI/UI_Hits").GetBool("zoom"));
            Assert.True(Get<Animator>("UI/UI_Pause_button").GetBool("hide"));
            Do("wait 0.5");
            Assert.False(Active("UI/UI_Ammo"));
        }

        [Fact]
        public void StuckForThreeSecondsEndsTheRunWithTheCarInView()
        {
            ToLevel();
            // With no input the car stays put: it is alive at 2.8 seconds and dead by 3.1. Unlike
            // after the wall crash, its model stays visible under the panel.
            Do("wait 2.8");
            Assert.False(Car.IsDie);
            Do("wait 0.3");
            Assert.True(Car.IsDie);
            Do("wait 1.1");
            Assert.True(Active("UI/Gameover"));
            Assert.True(Active("Car/car"));
        }

        [Fact]
        public void GameOverRetriesMenusWithAnInterstitialAndOpensOptions()
        {
            ToLevel();
            Car first = Car;
            // Ends the run directly. B_Right opens the options, B_Center reloads the level with a
            // new car in place of the destroyed first one, and B_Left returns to the menu with an
            // interstitial.
            Car.OnTriggerKill();
            Do("wait 1.2", "tap UI/Gameover/B_Right");
            Assert.True(Get<Animator>("UI/Options").GetBool("visible"));
            Do("tap UI/Gameover/B_Center", "wait 0.1");
            Assert.Equal("level_desert", Application.loadedLevelName);
            Assert.True(first == null);
            Assert.False(Car.IsDie);

            Car.OnTriggerKill();
            Do("wait 1.2", "tap UI/Gameover/B_Left", "wait 0.1");
            Assert.Equal("menu_main", Application.loadedLevelName);
            Assert.Contains("Admob interstitial shown", printed.ToString());
        }

        [Fact]
        public void CoinsCounterInALevelShowsCoinsAddedByUIMain()
        {
            Prefs.coinsCount = 30;
            Restart();
            ToLevel();
            Do("wait 0.1");
            Assert.Equal("30", TextAt("UI/UI_Coins/frame/counter_coins"));
            // OnCoinCount adds to the saved total, so 30 plus 20 both shows and saves 50.
            UIMain.instance.OnCoinCount(20);
            Assert.Equal("50", TextAt("UI/UI_Coins/frame/counter_coins"));
            Assert.Equal(50, Prefs.coinsCount);
        }
    }
}
