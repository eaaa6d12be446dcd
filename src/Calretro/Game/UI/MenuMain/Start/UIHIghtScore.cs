/*
 * Opens the leaderboard whose id SocialCenterManager.LeaderboardId maps from levelName. The
 * button's enabled state is settled once, after the social service starts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Calretro.Game.SocialCenter;

namespace Calretro.Game.UI.MenuMain.Start
{
    public class UIHIghtScore : MonoBehaviour {

        public string levelName;

        public void OnShow()
        {
            SocialCenterManager.instance.ShowLeaderboard(SocialCenterManager.LeaderboardId(levelName));
        }

        /// <summary>
        /// The button starts disabled until the social service has started.
        /// </summary>
        public void Start()
        {
            GetComponent<Button>().interactable = false;
            StartCoroutine(WaitForStarted());
        }


        IEnumerator WaitForStarted()
        {
            // Rechecks once per second. Authentication is read only once, at the moment the
            // service reports started, and is never checked again.
            while (!SocialCenterManager.instance.isStarted)
            {
                yield return new WaitForSeconds(1);
            }

            GetComponent<Button>().interactable = SocialCenterManager.instance.isAuthenticate;
        }
    }
}
