/*
 * Keeps a single bridge to Google Play Games that survives scene loads and handles sign-in,
 * leaderboards and achievements. Start activates the platform and begins sign-in, then after three
 * seconds loads the main menu whether or not the sign-in callback has returned; only that callback
 * sets isStarted and isAuthenticate. Every public call quietly does nothing while the player is
 * not signed in. The achievement methods check thresholds against PreferencesManager counters and
 * store the reported outcome back in its flags, so an unlock is sent again only while its flag is
 * still false.
 */
using UnityEngine;
using System.Collections;
using Calretro.Game;
using GooglePlayGames;
using Calretro.Game.Preferences;

namespace Calretro.Game.SocialCenter
{
    public class SocialCenterManager : MonoBehaviour
    {
        public static SocialCenterManager instance { get; private set; }
        public bool isAuthenticate { get; private set; }
        public bool isStarted { get; private set; }

        public void ShowLeaderboard(string id)
        {
            // A null id, which LeaderboardId returns for unknown levels, turns this into a no-op.
            if (!isAuthenticate || id == null)
                return;
            PlayGamesPlatform.Instance.ShowLeaderboardUI(id);
        }
        public void SetResultToLeaderboard(string id, long value, System.Action<bool> evtSuccess)
        {
            // When this call is skipped, evtSuccess is never invoked, so callers must not wait on
            // it.
            if (!isAuthenticate || id == null)
                return;
            PlayGamesPlatform.Instance.ReportScore(value, id, evtSuccess);
        }

        /// <summary>
        /// Maps a level name to its leaderboard id; any other name gives null.
        /// </summary>
        public static string LeaderboardId(string levelName)
        {
            if (levelName == "level_desert")
                return "LEADERBOARD_ID_DESERT";
            if (levelName == "level_port")
                return "LEADERBOARD_ID_PORT";

            return null;
        }
        public void ShowAchievements()
        {
            if (!isAuthenticate)
                return;
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }
        private void UnlockAchievements(string id, System.Action<bool> evtSuccess)
        {
            if (!isAuthenticate)
                return;
            // Reporting 100 percent progress unlocks the achievement in one call.
            PlayGamesPlatform.Instance.ReportProgress(id, 100.0, evtSuccess);
        }
        public void Awake()
        {
            // The first instance persists across scene loads; any later copy, such as one from
            // reloading its scene, destroys itself.
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else if (instance != null)
            {
                Destroy(gameObject);
                return;
            }
        }
        public IEnumerator Start()
        {
            isStarted = false;
            PlayGamesPlatform.Activate();
            // The callback may arrive after the three-second wait below, or not at all, so the
            // menu can load before isAuthenticate is known.
            PlayGamesPlatform.Instance.Authenticate((bool success) => {
                isAuthenticate = success;
                isStarted = true;
            });
            yield return new WaitForSeconds(3.0f);
            Application.LoadLevel("menu_main");
        }


        public void Av100z()
        {
            if (PreferencesManager.instance.isAv100z == false)
            {
                if (PreferencesManager.instance.allHitCount >= 100)
                {
                    UnlockAchievements("ACHIEVEMENT_ID_100Z",
                        (bool success) => {
                            // A failed report leaves the flag false, so the next call tries again.
                            PreferencesManager.instance.isAv100z = success;
                        });
                }
            }
        }
        public void Av3t()
        {
            if (PreferencesManager.instance.isAv3t == false)
            {
                // Has no threshold of its own; the caller decides when it is earned.
                UnlockAchievements("ACHIEVEMENT_ID_3T",
                    (bool success) => {
                        PreferencesManager.instance.isAv3t = success;
                    });
            }
        }
        public void Av100c()             
        {                                
            if (PreferencesManager.instance.isAv100c == false)
            {
                if (PreferencesManager.instance.coinsCount >= 100)
                {
                    UnlockAchievements("ACHIEVEMENT_ID_100C",
                        (bool success) => {
                            PreferencesManager.instance.isAv100c = success;
                        });
                }
            }
        }
        public void Av500z()
        {
            if (PreferencesManager.instance.isAv500z == false)
            {
                if (PreferencesManager.instance.allHitCount >= 500)
                {
                    UnlockAchievements("ACHIEVEMENT_ID_500Z",
                        (bool success) => {
                            PreferencesManager.instance.isAv500z = success;
                        });
                }
            }
        }
        public void Av300c()
        {
            if (PreferencesManager.instance.isAv300c == false)
            {
                if (PreferencesManager.instance.coinsCount >= 300)
                {
                    UnlockAchievements("ACHIEVEMENT_ID_300C",
                        (bool success) => {
                            PreferencesManager.instance.isAv300c = success;
                        });
                }
            }
        }
    }
}
