/*
 * Scene-wide singleton that finds its HUD children by name in Start and forwards gameplay events
 * to them: hits, coins, ammo, overheat, fade, options and game over. It shows and hides the ammo
 * and overheat widgets together. When hiding, it waits for the hide animation before deactivating
 * them.
 */
using UnityEngine;
using System.Collections;
using Calretro.Game.Adverts;
using Calretro.Game.UI.Gameover;
using Calretro.Game.UI.MenuMain.Options;
using System;

namespace Calretro.Game.UI
{

    public class UIMain : MonoBehaviour
    {

        public static UIMain instance { get; private set; }

        private UIHitsCount hitsCount;
        private UICoinsCount coinsCount;
        private UIGameOver gameOver;
        private UIPause pause;
        private UIButtonPause buttonPause;
        private UIFade fade;
        private UIOptions options;
        private UIAmmo ammo;
        private UIOverheat overheat;

        public void OnHitCount(int val)
        {
            hitsCount.OnHitCount(val);
        }

        public void OnHitCountSave()
        {
            hitsCount.OnSaveMaxHitCount();
        }

        public void OnCoinCount(int val)
        {
            coinsCount.OnCoinCount(val);
        }

        public void OnGameOverView(bool val)
        {
            AdvertAdmob.instance.ShowAdmob();
            gameOver.gameObject.SetActive(true);
            hitsCount.OnZoom();
            buttonPause.OnHideButton();
        }

        public void OnFadeOut(Action eventOut)
        {
            fade.OnOut(eventOut);
        }

        public void OnOptionsShow()
        {
            options.OnShow();
        }

        public void Awake()
        {
            // The first instance wins, and any later one destroys its whole GameObject. instance
            // is never cleared here, so it keeps pointing at the first component.
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != this)
            {
                Destroy(gameObject);
            }
        }

        public void Start()
        {
            // Child lookups happen in Start, so forwarding calls made before this Start runs find
            // these fields null.
            hitsCount = transform.FindChild("UI_Hits").GetComponent<UIHitsCount>();
            coinsCount = transform.FindChild("UI_Coins").GetComponent<UICoinsCount>();
            gameOver = transform.FindChild("Gameover").GetComponent<UIGameOver>();
            pause = transform.FindChild("Pause").GetComponent<UIPause>();
            buttonPause = transform.FindChild("UI_Pause_button").GetComponent<UIButtonPause>();
            fade = transform.FindChild("Fade_level").GetComponent<UIFade>();
            options = transform.FindChild("Options").GetComponent<UIOptions>();
            ammo = transform.FindChild("UI_Ammo").GetComponent<UIAmmo>();
            overheat = transform.FindChild("UI_Heat").GetComponent<UIOverheat>();
        }

        public void SetAmmoCount(int val)
        {
            ammo.AmmoCount = val;
        }

        public void SetOverheatValue(float val)
        {
            // valueBar clamps the value to 0..1 and draws the bar at 1 minus that fraction.
            overheat.valueBar = val;
        }

        public void ResetOverheat(float timeToReset)
        {
            overheat.Reset(timeToReset);
        }

        public bool GunUIActive
        {
            get
            {
                // Reports active only when both widgets are active. The setter always sets both to
                // the same state.
                return ammo.gameObject.activeSelf && overheat.gameObject.activeSelf;
            }
            set
            {
                ammo.gameObject.SetActive(value);
                overheat.gameObject.SetActive(value);
            }
        }

        public void GunUIShow()
        {
            GunUIActive = true;
            ammo.GetComponent<Animator>().SetBool("show", true);
            overheat.GetComponent<Animator>().SetBool("show", true);
        }

        public void GunUIHide()
        {
            // If the widgets are already inactive, they are left alone and no wait coroutine
            // starts.
            if (!GunUIActive) return;
            StartCoroutine(GunUIHideWait());
        }

        IEnumerator GunUIHideWait()
        {
            Animator anim = ammo.GetComponent<Animator>();
            anim.SetBool("show", false);
            overheat.GetComponent<Animator>().SetBool("show", false);
            // Polls layer 0 of the ammo Animator every 0.2 s until it reaches state Ammo_off. The
            // overheat Animator is not watched.
            while (true)
            {
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("Ammo_off")) break;
                yield return new WaitForSeconds(0.2f);
            }
            GunUIActive = false;

        }
    }

}
