// The start, playing Unity's part: the scenes built in code, blank placeholders for art, buttons wired as onClick.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Calretro.Game;
using Calretro.Game.Adverts;
using Calretro.Game.Car;
using Calretro.Game.Car.DeployZombie;
using Calretro.Game.Car.Guns;
using Calretro.Game.Enemy;
using Calretro.Game.MyCamera;
using Calretro.Game.PuttRandomly;
using Calretro.Game.SimplePlacer;
using Calretro.Game.SocialCenter;
using Calretro.Game.UI;
using Calretro.Game.UI.Gameover;
using Calretro.Game.UI.MenuMain.Options;
using Calretro.Game.UI.MenuMain.Shop;
using Calretro.Game.UI.MenuMain.Start;

namespace Example
{
    public static class Scenes
    {
        /// <summary>
        /// These are the particle children made under each side of FallOutUnder: one per ground,
        /// matching the emit names that Level is given.
        /// </summary>
        static readonly string[] Emits = { "sand", "concrete" };

        public static void Boot()
        {
            // The engine is reset before the scene builders are registered by name and the start
            // scene is booted.
            Engine.Reset();
            // The start scene holds only the social center and the two advert objects. Each advert
            // Awake keeps its object across scene loads with DontDestroyOnLoad.
            Engine.AddScene("start", () =>
            {
                new GameObject("SocialCenter", typeof(SocialCenterManager));
                new GameObject("Admob", typeof(AdvertAdmob));
                new GameObject("Chartboost", typeof(AdvertChartboost));
            });
            Engine.AddScene("menu_main", Menu);
            Engine.AddScene("level_desert", () => Level("sand", 1));
            // The port uses concrete ground and side -1. This mirrors the x of the No Zombies
            // area, the crash props and the placer points: crash prop 1 moves from x 8 to x -8.
            Engine.AddScene("level_port", () => Level("concrete", -1));
            Engine.Boot("start");
        }

        static void Menu()
        {
            // Commands find objects by their path, so the names here are fixed. The shop button is
            // "Menu/Menu_Start/B_Shop".
            GameObject menu = Ui(null, "Menu", typeof(MenuTransitions));
            GameObject start = Ui(menu, "Menu_Start", typeof(UIStart));
            UIStart s = start.GetComponent<UIStart>();
            Btn(start, "B_Shop", s.OnShopClick);
            Btn(start, "B_Options", s.OnOptionsClick);
            Btn(start, "B_FreeC", s.OnShowChartboostVideo);
            GameObject levels = Ui(start, "Levels", typeof(ScrollRect));
            Ui(levels, "Anchor");
            GameObject list = Ui(levels, "List", typeof(UILevelsChange));
            // The list is the scroll content, so a swipe on "Menu/Menu_Start/Levels" moves the
            // list, and Print shows its position.
            levels.GetComponent<ScrollRect>().content = list.GetComponent<RectTransform>();
            Card(list, "1", "level_desert", 0);
            Card(list, "2", "level_port", 400);
            // Btn<T> adds T on the button object itself and takes the handler from that component.
            Btn<UIBadges>(start, "B_Badges", c => c.OnShowA);
            Btn<Fx_Url>(start, "B_Store", c => c.Hit);

            GameObject shop = Ui(menu, "Shop", typeof(UIShop), typeof(Animator));
            UIShop sh = shop.GetComponent<UIShop>();
            GameObject panel = Ui(shop, "Panel");
            GameObject guns = Ui(Ui(panel, "guns"), "List");
            // Two gun rows, priced 50 and 150. Each has a buy button and an attach button whose on
            // and off children show the state.
            foreach (var (n, price) in new[] { ("1", 50), ("2", 150) })
            {
                UIGun g = Row<UIGun>(guns, n);
                g.price = price;
                Btn(g.gameObject, "b_buy", g.BClick);
                GameObject attach = Btn(g.gameObject, "b_attach", g.AClick);
                Ui(attach, "on");
                Ui(attach, "off");
                Ui(g.gameObject, "t_mounted");
            }
            GameObject items = Ui(Ui(panel, "items"), "List");
            // Two item rows priced 40 and 80, with capacities 0.25 and 0.5.
            foreach (var (n, price, capacity) in new[] { ("1", 40, 0.25f), ("2", 80, 0.5f) })
            {
                UIItem i = Row<UIItem>(items, n);
                i.price = price;
                i.capacity = capacity;
                Btn(i.gameObject, "b_buy", i.BClick);
            }
            // The heatsink row has its own component type and its own buy handler.
            UIItemHeadsink hs = Row<UIItemHeadsink>(items, "heatsink");
            hs.price = 60;
            Btn(hs.gameObject, "b_buy", hs.BHeatsinkClick);
            Btn(shop, "b_guns", sh.OnClickGuns);
            Btn(shop, "b_items", sh.OnClickItems);
            Btn(shop, "b_close", sh.OnHide);

            Options(menu);
            // The fade's Animator is in state "On" while its "out" bool is true.
            Ui(menu, "Fade_menu", typeof(Animator)).Tie("On", "out", true);
            // With a null parent, UI_Coins is a root in the menu; in a level it sits under UI.
            Coins(null);
            Go(null, "Music", typeof(AudioSource), typeof(SoundMusicManager));
            Go(null, "Main Camera", typeof(Camera), typeof(AudioListener), typeof(CameraSound)).tag = "MainCamera";
        }

        // A level card: play or unlock, its best count and its leaderboard button.
        static void Card(GameObject list, string name, string level, float x)
        {
            // The card is positioned after it is created. Cards sit 400 apart on x, and both cost
            // 100 to unlock.
            UILevel l = Ui(list, name, typeof(UILevel)).At(x, 0, 0).GetComponent<UILevel>();
            l.levelName = level;
            l.unlockCost = 100;
            Btn(l.gameObject, "B_Play", l.OnGo);
            Txt(Btn(l.gameObject, "B_Unlock", l.OnUnlock), "price");
            Txt(Ui(l.gameObject, "Best", typeof(UIBest)), "best_count");
            // The score button's component gets the same level name as the card.
            Btn<UIHIghtScore>(l.gameObject, "B_Score", c => c.OnShow).levelName = level;
        }

        // A shop row: its price, the owned mark and the purchase flash.
        static T Row<T>(GameObject list, string name) where T : Component
        {
            // Each row gets its T component, a price text, an owned mark and a buy flash that
            // starts inactive.
            GameObject row = Ui(list, name, typeof(T));
            Txt(row, "price");
            Ui(row, "got_it");
            Ui(row, "buy_anim").SetActive(false);
            return row.GetComponent<T>();
        }

        static void Options(GameObject parent)
        {
            // Options is built the same way in the menu and under each level's UI.
            GameObject o = Ui(parent, "Options", typeof(UIOptions), typeof(Animator));
            Toggle(Btn<UIShadow>(o, "Shadow", c => c.OnSwich));
            Toggle(Btn<UISound>(o, "Sound", c => c.TurnOnOffSound));
            Btn(o, "b_close", o.GetComponent<UIOptions>().OnHide);
        }

        static void Toggle(Component c)
        {
            // on and off are children of the toggle button itself.
            Ui(c.gameObject, "on");
            Ui(c.gameObject, "off");
        }

        static void Coins(GameObject parent)
        {
            GameObject frame = Ui(Ui(parent, "UI_Coins", typeof(UICoinsCount)), "frame");
            // The coin counter starts at "0", and the falling-coin child starts inactive.
            Txt(frame, "counter_coins", "0");
            Ui(Ui(frame, "t_coins"), "fallcoin").SetActive(false);
        }

        // Both levels: emit names the ground's particle effect, side mirrors the layout.
        static void Level(string emit, float side)
        {
            // The layer numbers follow the masks in Layers. The zombie box is a trigger 2 tall
            // centred at y 1, so it spans y 0 to 2 and stands on the ground.
            GameObject zombie = Engine.Prefab("zombie").OnLayer(8).Box(0.8f, 2, 0.8f, true, 1);
            zombie.AddComponent<ZombieEnemy>();
            Bullet bullet = Engine.Prefab("bullet").AddComponent<Bullet>();
            bullet.speed = 20;
            Go(bullet.gameObject, "sprite");
            bullet.showHitZombie = Engine.Prefab("hit_zombie").With(typeof(ParticleSystem));
            bullet.showHitUnit = Engine.Prefab("hit_unit").With(typeof(ParticleSystem));
            bullet.showHitVoid = Engine.Prefab("hit_void").With(typeof(ParticleSystem));
            GameObject wreck = Engine.Prefab("wreck").With(typeof(CameraShake));
            // The barrel is 1 tall and centred at 0.5, so its bottom is at y 0. The crate and rock
            // are 2 tall and centred at 1.
            GameObject prop = Engine.Prefab("barrel").OnLayer(13).Box(1.5f, 1, 1.5f, false, 0.5f).With(typeof(UnitBase));
            GameObject crate = Engine.Prefab("crate").OnLayer(13).Box(2, 2, 2, false, 1).With(typeof(UnitBase));
            GameObject rock = Engine.Prefab("rock").OnLayer(10).Box(3, 2, 3, false, 1);

            GameObject ui = Ui(null, "UI", typeof(UIMain));
            GameObject hits = Ui(ui, "UI_Hits", typeof(UIHitsCount), typeof(Animator));
            Txt(Ui(hits, "frame"), "counter_hits", "0");
            Ui(hits, "new_hiscore").SetActive(false);
            Coins(ui);
            GameObject over = Ui(ui, "Gameover", typeof(UIGameOver));
            // The game-over panel starts inactive.
            over.SetActive(false);
            UIGameOver go = over.GetComponent<UIGameOver>();
            Btn(over, "B_Center", go.OnRetry);
            Btn(over, "B_Left", go.OnMenu);
            Btn(over, "B_Right", go.OnOptions);
            Ui(ui, "Pause", typeof(UIPause));
            Ui(ui, "UI_Pause_button", typeof(UIButtonPause), typeof(Animator));
            Ui(ui, "Fade_level", typeof(UIFade), typeof(Animator)).Tie("On", "out", true);
            Options(ui);
            // The ammo panel is in state "Ammo_off" while its "show" bool is false.
            Txt(Ui(Ui(ui, "UI_Ammo", typeof(UIAmmo), typeof(Animator)).Tie("Ammo_off", "show", false), "frame"), "counter_ammo", "0");
            Ui(Ui(Ui(ui, "UI_Heat", typeof(UIOverheat), typeof(Animator)), "frame"), "bar");
            Txt(Ui(ui, "Best", typeof(UIBest)), "best_count");

            GameObject car = Go(null, "Car", typeof(Rigidbody), typeof(Car), typeof(DeplayZombie));
            car.tag = "Player";
            car.GetComponent<Rigidbody>().mass = 100;
            car.GetComponent<Car>().destroyShowPrefab = wreck;
            // The car deploys copies of the zombie prefab only.
            car.GetComponent<DeplayZombie>().zombies = new[] { zombie.GetComponent<ZombieEnemy>() };
            GameObject colliders = Go(car, "WheelColliders"), meshes = Go(car, "WheelTransform");
            // The wheels are 1.6 apart and 2.4 front to back. A radius of 0.4 at height 0.4 puts
            // the bottom of each wheel at y 0.
            foreach (var (n, x, z) in new[] { ("FL", -0.8f, 1.2f), ("FR", 0.8f, 1.2f), ("RL", -0.8f, -1.2f), ("RR", 0.8f, -1.2f) })
            {
                Go(colliders, n, typeof(WheelCollider)).At(x, 0.4f, z).GetComponent<WheelCollider>().radius = 0.4f;
                Go(meshes, n).At(x, 0.4f, z);
            }
            // Two trigger boxes: a thin one at the front at z 1.7, and a longer friction one over
            // the body. The top and bottom boxes below them are solid.
            Go(car, "Collider To Destroy", typeof(ColliderHit)).At(0, 0.7f, 1.7f).Box(1.6f, 0.6f, 0.4f, true);
            Go(car, "Collider Friction", typeof(ColliderHit)).At(0, 0.7f, 0.2f).Box(2.2f, 1, 3.8f, true);
            Go(car, "ColliderTop").At(0, 1.2f, 0).Box(1.8f, 0.4f, 3.2f);
            Go(car, "ColliderBottom").At(0, 0.6f, 0).Box(1.8f, 0.4f, 3.2f);
            Go(car, "sound", typeof(AudioSource), typeof(SoundsHit));
            Go(car, "car");
            GameObject guns = Go(car, "Guns", typeof(GunManager)).At(0, 1.4f, 0);
            foreach (var (n, type) in new[] { ("1", Gun.Type.machine), ("2", Gun.Type.homing) })
            {
                // Both guns share the bullet prefab, and each has a muzzle 0.6 ahead. They start
                // inactive, and GunManager's Awake deactivates them as well; setting activeGun
                // turns one on.
                GameObject g = Go(guns, n, typeof(Gun));
                g.GetComponent<Gun>().type = type;
                g.GetComponent<Gun>().bullet = bullet;
                Go(g, "muzzle").At(0, 0, 0.6f);
                g.SetActive(false);
            }
            GameObject fall = Go(car, "FallOutUnder", typeof(FallOutUnder));
            foreach (var (n, x) in new[] { ("side left", -1f), ("side right", 1f) })
            {
                // Each side of FallOutUnder gets one particle child per ground type from Emits.
                GameObject s = Go(fall, n).At(x, 0.3f, 0);
                foreach (string e in Emits)
                    Go(s, e, typeof(ParticleSystem));
            }

            GameObject eye = Go(null, "Main Camera", typeof(Camera), typeof(CameraMove), typeof(AudioListener), typeof(CameraSound)).At(0, 15, -10);
            eye.tag = "MainCamera";
            Go(null, "Light", typeof(Light), typeof(LightShadow)).At(0, 20, 0);
            Go(null, "Music", typeof(AudioSource), typeof(SoundMusicManager));
            // The ground is 200 by 200 and 0.2 thick, centred at y -0.1, so its top is at y 0. Its
            // emitName is the level's ground name.
            Go(null, "Ground", typeof(StaticEmit)).OnLayer(11).Box(200, 0.2f, 200, false, -0.1f).GetComponent<StaticEmit>().emitName = emit;
            GameObject walls = Go(null, "Walls");
            foreach (var (n, x, z) in new[] { ("N", 0, 60), ("S", 0, -60), ("E", 60, 0), ("W", -60, 0) })
                Go(walls, n).At(x, 1, z).OnLayer(10).Box(x == 0 ? 121 : 1, 2, x == 0 ? 1 : 121);
            // The no-zombie area is on layer 12 at x 15 on the desert and -15 on the port.
            Go(null, "No Zombies").At(15 * side, 0.5f, -5).OnLayer(12).Box(10, 1, 10);
            GameObject crash = Go(null, "Crash");
            foreach (var (n, x, z) in new[] { ("1", 8f, 12f), ("2", -10f, 20f), ("3", 4f, 45f) })
                Go(crash, n, typeof(UnitBase)).At(x * side, 0.5f, z).OnLayer(13).Box(1.5f, 1, 1.5f);
            PuttRandomly putt = Go(null, "Props", typeof(PuttRandomly)).At(0, 0, 30).GetComponent<PuttRandomly>();
            putt.size = new Size { width = 30, length = 20 };
            // Barrels are scattered in a 30 by 20 area centred at z 30, from 3 to 6 of them, each
            // with a 2 by 2 footprint.
            putt.prefabs = new[] { new PrefabPut { prefab = prop, footprint = new Size { width = 2, length = 2 }, amount = 3, amountMax = 6 } };
            GameObject placer = Go(null, "Placer", typeof(SimplePlacer));
            // The placer is given the crate and rock prefabs and four child points, mirrored by
            // side.
            placer.GetComponent<SimplePlacer>().pref = new[] { crate, rock };
            foreach (var (n, x, z) in new[] { ("1", -25, 10), ("2", 25, 10), ("3", -30, 40), ("4", 30, 40) })
                Go(placer, n).At(x * side, 0, z);
        }

        // ---- helpers: an object under a parent, UI objects, texts, buttons, colliders, animators

        static GameObject Go(GameObject parent, string name, params Type[] components)
        {
            GameObject g = new GameObject(name, components);
            if (parent != null)
            {
                // A child is placed at its parent's local origin. A root keeps the new object's
                // default position.
                g.transform.parent = parent.transform;
                g.transform.localPosition = Vector3.zero;
            }
            return g;
        }

        static GameObject Ui(GameObject parent, string name, params Type[] components)
        {
            // Every UI object gets a RectTransform. ScrollRect.content is read through
            // GetComponent<RectTransform>() on the list.
            return Go(parent, name, components.Prepend(typeof(RectTransform)).ToArray());
        }

        static Text Txt(GameObject parent, string name, string text = "")
        {
            Text t = Ui(parent, name, typeof(Text)).GetComponent<Text>();
            t.text = text;
            return t;
        }

        static GameObject Btn(GameObject parent, string name, UnityAction onClick)
        {
            GameObject g = Ui(parent, name, typeof(Button));
            // The handler is added as a listener on onClick, which Tap invokes.
            g.GetComponent<Button>().onClick.AddListener(onClick);
            return g;
        }

        // A button whose handler is on a component of its own object.
        static T Btn<T>(GameObject parent, string name, Func<T, UnityAction> onClick) where T : Component
        {
            GameObject g = Ui(parent, name, typeof(Button), typeof(T));
            T c = g.GetComponent<T>();
            // onClick is called once with the new component, and the action it returns is
            // subscribed.
            g.GetComponent<Button>().onClick.AddListener(onClick(c));
            return c;
        }

        static GameObject At(this GameObject g, float x, float y, float z)
        {
            // The position is local: relative to the parent for children, and the world position
            // for roots.
            g.transform.localPosition = new Vector3(x, y, z);
            return g;
        }

        static GameObject OnLayer(this GameObject g, int layer)
        {
            g.layer = layer;
            return g;
        }

        static GameObject With(this GameObject g, Type component)
        {
            g.AddComponent(component);
            return g;
        }

        static GameObject Box(this GameObject g, float x, float y, float z, bool trigger = false, float centerY = 0)
        {
            BoxCollider b = g.AddComponent<BoxCollider>();
            b.size = new Vector3(x, y, z);
            // Only the height of the box centre is offset; x and z stay at 0.
            b.center = new Vector3(0, centerY, 0);
            b.isTrigger = trigger;
            return g;
        }

        // The state is current while the bool has that value.
        static GameObject Tie(this GameObject g, string state, string flag, bool value)
        {
            // Tie is used only on objects built with typeof(Animator).
            g.GetComponent<Animator>().Tie(state, flag, value);
            return g;
        }
    }
}
