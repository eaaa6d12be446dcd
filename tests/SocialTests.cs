/*
 * xUnit tests that drive the game through the Play base class: each test reaches the menu or a
 * level, acts through Do commands or direct calls on the UIMain and Car instances, then checks the
 * text the game printed and the values kept in Prefs. SocialTests cover sign-in, showing and
 * sending leaderboards, and achievements that must unlock once. FreeCoinsTests cover a rewarded
 * video paying coins into the shop.
 */
using System;
using Calretro.Game.Car;
using ChartboostSDK;
using Calretro.Game.Enemy;
using Calretro.Game.UI;
using Calretro.Game.UI.MenuMain.Start;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SocialTests : Play
    {
        [Fact]
        public void AchievementsAndLeaderboardButtonsEnableAfterSignInAndShowThem()
        {
            // The sign-in line is already printed before ToMenu, so sign-in happens while the game
            // starts, not on a button tap.
            Assert.Contains("PlayGames signed in", printed.ToString());
            ToMenu();
            Assert.True(Enabled("Menu/Menu_Start/B_Badges"));
            Assert.True(Enabled("Menu/Menu_Start/Levels/List/2/B_Score"));
            Do("tap Menu/Menu_Start/B_Badges", "tap Menu/Menu_Start/Levels/List/2/B_Score");
            Assert.Contains("PlayGames achievements shown", printed.ToString());
            Assert.Contains("PlayGames leaderboard LEADERBOARD_ID_PORT shown", printed.ToString());
        }

        [Fact]
        public void ALevelNameWithNoLeaderboardShowsAndSendsNothing()
        {
            ToMenu();
            // Swapping in a level name with no leaderboard must make the tap neither show nor send
            // anything.
            Get<UIHIghtScore>("Menu/Menu_Start/Levels/List/1/B_Score").levelName = "level_moon";
            Do("tap Menu/Menu_Start/Levels/List/1/B_Score");
            Assert.Equal(0, Count("PlayGames leaderboard"));
        }

        [Fact]
        public void ARunThatBeatsTheBestSendsItsScoreWhenItEnds()
        {
            ToLevel();
            Do("axis Vertical 1");
            // Waits up to 5 for a zombie to appear, so the run is under way before hits are
            // counted.
            Assert.True(WaitUntil(() => UnityEngine.Object.FindObjectsOfType<ZombieEnemy>().Length > 0, 5));
            UIMain.instance.OnHitCount(3);
            // Counting hits sends nothing by itself; the score goes out only once the car is
            // killed and the run ends.
            Assert.Equal(0, Count("PlayGames score"));
            Car.instance.OnTriggerKill();
            Do("wait 0.1");
            Assert.Equal(1, Count("PlayGames score 3 to LEADERBOARD_ID_DESERT"));
        }

        [Fact]
        public void ARunBelowTheBestSendsNoScore()
        {
            // The best of 5 is stored before Restart so the game starts with it; a run of 3 is
            // below it.
            Prefs.SetBestCountInLevel("level_desert", 5);
            Restart();
            ToLevel();
            UIMain.instance.OnHitCount(3);
            Car.instance.OnTriggerKill();
            Do("wait 0.1");
            Assert.Equal(0, Count("PlayGames score"));
        }

        [Fact]
        public void HitAndCoinAchievementsUnlockOnce()
        {
            // One hit takes 499 to 500, crossing the 100 and 500 thresholds at once; the second
            // hit must repeat neither unlock.
            Prefs.allHitCount = 499;
            Restart();
            ToLevel();
            UIMain.instance.OnHitCount(1);
            UIMain.instance.OnHitCount(1);
            Assert.Equal(1, Count("PlayGames unlock ACHIEVEMENT_ID_100Z"));
            Assert.Equal(1, Count("PlayGames unlock ACHIEVEMENT_ID_500Z"));
            Assert.True(Prefs.isAv500z);

            // Coins go 99, 100, 300, 301: 100C unlocks at 100, 300C at 300, and 301 repeats
            // neither.
            UIMain.instance.OnCoinCount(99);
            Assert.Equal(0, Count("ACHIEVEMENT_ID_100C"));
            UIMain.instance.OnCoinCount(1);
            UIMain.instance.OnCoinCount(200);
            UIMain.instance.OnCoinCount(1);
            Assert.Equal(1, Count("PlayGames unlock ACHIEVEMENT_ID_100C"));
            Assert.Equal(1, Count("PlayGames unlock ACHIEVEMENT_ID_300C"));
        }

        [Fact]
        public void ThreeSecondsAliveUnlocksItsAchievementOnce()
        {
            ToLevel();
            // At 2.8 nothing is unlocked, at 3.0 it unlocks, and by 4.0 it still has only one
            // unlock.
            Do("axis Vertical 1", "wait 2.8");
            Assert.Equal(0, Count("ACHIEVEMENT_ID_3T"));
            Do("wait 0.2");
            Assert.Equal(1, Count("PlayGames unlock ACHIEVEMENT_ID_3T"));
            Do("wait 1");
            Assert.Equal(1, Count("ACHIEVEMENT_ID_3T"));
            Assert.True(Prefs.isAv3t);
        }
    }

    public class FreeCoinsTests : Play
    {
        [Fact]
        public void AWatchedVideoPaysItsRewardAndTheSoundComesBack()
        {
            // The variable sets the reward paid by the watched video, and it is cleared right
            // after the tap.
            Environment.SetEnvironmentVariable("CHARTBOOST_REWARD", "75");
            ToMenu();
            Assert.True(Enabled("Menu/Menu_Start/B_FreeC"));
            Do("tap Menu/Menu_Start/B_FreeC");
            Environment.SetEnvironmentVariable("CHARTBOOST_REWARD", null);
            Assert.Equal(75, Prefs.coinsCount);
            Assert.Equal(1f, AudioListener.volume);
            Assert.Equal(1, Count("Chartboost rewarded video watched at Main Menu, reward 75"));
            Assert.True(Chartboost.hasRewardedVideo(CBLocation.MainMenu));
            // The short wait comes before the shop is opened; the counter then shows 75, and with
            // those coins the first gun's buy button is active.
            Do("wait 0.2", "tap Menu/Menu_Start/B_Shop");
            Assert.Equal("75", TextAt("UI_Coins/frame/counter_coins"));
            Assert.True(Active("Menu/Shop/Panel/guns/List/1/b_buy"));
        }
    }
}
