/*
 * Handles the game-over buttons. Retry reloads the current level and menu returns to the main
 * menu, both after UIMain's fade-out, while options opens the options panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Calretro.Game.Adverts;


namespace Calretro.Game.UI.Gameover
{
    public class UIGameOver : MonoBehaviour
    {

        private Button retry;
        private Button menu;
        private Button options;

        public void OnRetry()
        {
            AdvertAdmob.instance.HideAdmob();
            UIMain.instance.OnFadeOut(() =>
            {
                Application.LoadLevel(Application.loadedLevel);
            });
        }
        public void OnMenu()
        {
            // Starts fading the music out to be destroyed, so the menu scene's own music manager
            // can take over in its Awake.
            SoundMusicManager.instance.OnVolumeDownAndDestroy();
            UIMain.instance.OnFadeOut(() => {
                Application.LoadLevel("menu_main");
                AdvertAdmob.instance.ShowInterstitial();
            });
        }
        public void OnOptions()
        {
            UIMain.instance.OnOptionsShow();
        }

        public void Awake()
        {
            // Buttons are found by child name under this object; a missing child makes FindChild
            // return null and this line throw.
            retry = transform.FindChild("B_Center").GetComponent<Button>();
            menu = transform.FindChild("B_Left").GetComponent<Button>();
            options = transform.FindChild("B_Right").GetComponent<Button>();
        }
    }
}
