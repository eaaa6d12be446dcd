/*
 * Drives the start scene and main menu through the shared commands, covering the timed switch from
 * start to menu, unlocking level cards with saved coins, swipe snapping, starting a level, best
 * counts and answers to bad commands. The tests also cover the store button, options, the coins
 * counter and how the music manager passes between scenes. Tests that need stored coins or bests
 * write them and call Restart before ToMenu, so the new boot reads them.
 */
using Calretro.Game;
using Calretro.Game.UI.MenuMain.Start;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests : Play
    {
        [Fact]
        public void OpensOnStartAndShowsTheMenuThreeSecondsLater()
        {
            Assert.Equal("start", Application.loadedLevelName);
            // The menu is not yet up at 2.9 seconds and is loaded by 3.0.
            Do("wait 2.9");
            Assert.False(Active("Menu"));
            Do("wait 0.1");
            Assert.Equal("menu_main", Application.loadedLevelName);
            Assert.True(Active("Menu/Menu_Start"));
        }

        [Fact]
        public void FirstCardPlaysAndAnotherUnlocksWhenTheCoinsCoverIt()
        {
            // With 150 coins against card 2's price of 100, unlocking leaves 50 and swaps B_Unlock
            // for B_Play, and the unlock survives a restart.
            Prefs.coinsCount = 150;
            Restart();
            ToMenu();
            Assert.True(Active("Menu/Menu_Start/Levels/List/1/B_Play"));
            Assert.False(Active("Menu/Menu_Start/Levels/List/2/B_Play"));
            Assert.Equal("100", TextAt("Menu/Menu_Start/Levels/List/2/B_Unlock/price"));
            Assert.True(Enabled("Menu/Menu_Start/Levels/List/2/B_Unlock"));

            Do("tap Menu/Menu_Start/Levels/List/2/B_Unlock");
            Assert.Equal(50, Prefs.coinsCount);
            Assert.True(Active("Menu/Menu_Start/Levels/List/2/B_Play"));
            Assert.False(Active("Menu/Menu_Start/Levels/List/2/B_Unlock"));

            Restart();
            ToMenu();
            Assert.True(Active("Menu/Menu_Start/Levels/List/2/B_Play"));
        }

        [Fact]
        public void UnlockIsDisabledAndPaysNothingWhenTheCoinsAreShort()
        {
            // With coins one short of the price, the button is disabled, and calling UnlockLevel
            // directly still returns false and charges nothing.
            Prefs.coinsCount = 99;
            Restart();
            ToMenu();
            Assert.False(Enabled("Menu/Menu_Start/Levels/List/2/B_Unlock"));
            Assert.False(Prefs.UnlockLevel(Get<UILevel>("Menu/Menu_Start/Levels/List/2")));
            Assert.Equal(99, Prefs.coinsCount);
            Assert.False(Active("Menu/Menu_Start/Levels/List/2/B_Play"));
        }

        [Fact]
        public void SwipeSettlesOnTheNearestCard()
        {
            ToMenu();
            // A strong negative swipe and a weak positive one both leave card 2 within 5 units of
            // its anchor after four seconds of scrolling.
            Do("swipe Menu/Menu_Start/Levels -3000", "wait 4");
            Assert.True(Mathf.Abs(Get<UILevel>("Menu/Menu_Start/Levels/List/2").AnchorDistance) < 5);
            Do("swipe Menu/Menu_Start/Levels 300", "wait 4");
            Assert.True(Mathf.Abs(Get<UILevel>("Menu/Menu_Start/Levels/List/2").AnchorDistance) < 5);
        }

        [Fact]
        public void PlayFadesTheMusicHidesTheBannerAndLoadsThatLevel()
        {
            ToMenu();
            SoundMusicManager menuMusic = SoundMusicManager.instance;
            // Clearing the captured output first makes the banner check apply to this tap only.
            printed.GetStringBuilder().Clear();
            Do("tap Menu/Menu_Start/Levels/List/1/B_Play");
            Assert.True(Get<Animator>("Menu/Fade_menu").GetBool("out"));
            Assert.Contains("banner hidden", printed.ToString());
            Do("wait 0.1");
            Assert.Equal("level_desert", Application.loadedLevelName);
            // The level brings its own music manager, and the menu's manager is destroyed within
            // 1.5 seconds.
            Assert.NotSame(menuMusic, SoundMusicManager.instance);
            Do("wait 1.5");
            Assert.True(menuMusic == null);
        }

        [Fact]
        public void CardsAndLevelsShowTheBestCountHiddenBelowOne()
        {
            // A saved best of 7 shows on card 1 and in the level, while card 2, which has no best,
            // hides its Best box.
            Prefs.SetBestCountInLevel("level_desert", 7);
            Restart();
            ToMenu();
            Assert.Equal("7", TextAt("Menu/Menu_Start/Levels/List/1/Best/best_count"));
            Assert.False(Active("Menu/Menu_Start/Levels/List/2/Best"));
            Do("tap Menu/Menu_Start/Levels/List/1/B_Play", "wait 0.1");
            Assert.Equal("7", TextAt("UI/Best/best_count"));
        }

        [Fact]
        public void BadCommandsAreAnsweredWithOneLineAndChangeNothing()
        {
            Prefs.coinsCount = 50;
            Restart();
            ToMenu();
            float time = Time.time;
            // Each bad command is answered with exactly one line, with carriage returns dropped
            // before comparing. None of these commands advances time or spends coins.
            Assert.Equal("no active object: Menu/Nowhere\n", Do("tap Menu/Nowhere").Replace("\r", ""));
            Assert.Equal("disabled: Menu/Menu_Start/Levels/List/2/B_Unlock\n", Do("tap Menu/Menu_Start/Levels/List/2/B_Unlock").Replace("\r", ""));
            Assert.Single(Do("jump 3").Trim().Split('\n'));
            Assert.Single(Do("wait soon").Trim().Split('\n'));
            Assert.Equal(time, Time.time);
            Assert.Equal(50, Prefs.coinsCount);
        }

        [Fact]
        public void StoreButtonOpensItsAddress()
        {
            ToMenu();
            Do("tap Menu/Menu_Start/B_Store");
            Assert.Contains("OpenURL https://itunes.apple.com/", printed.ToString());
        }

        [Fact]
        public void OptionsSaveShadowAndSoundAndTheLevelReadsThem()
        {
            // Tapping Shadow and Sound turns both off, saves them and mutes the listener. After a
            // restart, the level's light casts no shadows and stays muted.
            ToMenu();
            Do("tap Menu/Menu_Start/B_Options");
            Assert.True(Get<Animator>("Menu/Options").GetBool("visible"));
            Do("tap Menu/Options/Shadow", "tap Menu/Options/Sound");
            Assert.False(Prefs.isShadowLight);
            Assert.False(Prefs.soundsEnabled);
            Assert.Equal(0f, AudioListener.volume);
            Assert.True(Active("Menu/Options/Sound/off"));

            Restart();
            ToLevel();
            Assert.Equal(LightShadows.None, Get<Light>("Light").shadows);
            Assert.Equal(0f, AudioListener.volume);
        }

        [Fact]
        public void CoinsCounterShowsTheSavedCoinsAndFlashesWhenTheyDrop()
        {
            // Unlocking card 2 for 100 drops 120 coins to 20 and shows the fallcoin flash, which
            // is gone 1.3 seconds after the tap.
            Prefs.coinsCount = 120;
            Restart();
            ToMenu();
            Do("wait 0.2");
            Assert.Equal("120", TextAt("UI_Coins/frame/counter_coins"));
            Do("tap Menu/Menu_Start/Levels/List/2/B_Unlock", "wait 0.2");
            Assert.Equal("20", TextAt("UI_Coins/frame/counter_coins"));
            Assert.True(Active("UI_Coins/frame/t_coins/fallcoin"));
            Do("wait 1.1");
            Assert.False(Active("UI_Coins/frame/t_coins/fallcoin"));
        }

        [Fact]
        public void MusicCarriesAcrossRetryAndIsReplacedGoingToTheMenu()
        {
            // Standing still ends the run within five seconds. Retrying keeps the same single
            // music manager, while going to the menu replaces it, destroys the old one within 1.5
            // seconds and plays the new one.
            ToLevel();
            SoundMusicManager levelMusic = SoundMusicManager.instance;
            Do("wait 5");
            Do("tap UI/Gameover/B_Center", "wait 0.1");
            Assert.Equal("level_desert", Application.loadedLevelName);
            Assert.Same(levelMusic, SoundMusicManager.instance);
            Assert.Single(Object.FindObjectsOfType<SoundMusicManager>());

            Do("wait 5", "tap UI/Gameover/B_Left", "wait 0.1");
            Assert.Equal("menu_main", Application.loadedLevelName);
            Assert.NotSame(levelMusic, SoundMusicManager.instance);
            Do("wait 1.5");
            Assert.True(levelMusic == null);
            Assert.True(SoundMusicManager.instance.GetComponent<AudioSource>().isPlaying);
        }
    }
}
