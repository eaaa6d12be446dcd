/*
 * Keeps the achievements button disabled until the social service has started, then enables it
 * only if the player is authenticated. Clicking it opens the achievements view.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Calretro.Game.SocialCenter;

namespace Calretro.Game.UI.MenuMain.Start
{
    public class UIBadges : MonoBehaviour {

        public void OnShowA()
        {
            SocialCenterManager.instance.ShowAchievements();
        }

        public void Start()
        {
            GetComponent<Button>().interactable = false;
            StartCoroutine(WaitForStarted());
        }

        IEnumerator WaitForStarted()
        {
            // Polls once per second, so the button can be enabled up to a second after the service
            // starts.
            while (!SocialCenterManager.instance.isStarted)
            {
                yield return new WaitForSeconds(1);
            }

            GetComponent<Button>().interactable = SocialCenterManager.instance.isAuthenticate;
        }

    }
}
