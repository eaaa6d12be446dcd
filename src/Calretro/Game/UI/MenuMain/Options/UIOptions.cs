/*
 * Option-screen widgets. UIOptions shows and hides the panel through an Animator bool. UIShadow
 * and UISound each toggle one PreferencesManager setting and swap an on and an off child to show
 * it. Each widget finds its children in Awake and reflects the stored setting in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using Calretro.Game.Preferences;

namespace Calretro.Game.UI.MenuMain.Options
{
    public class UIOptions : MonoBehaviour
    {
        private Animator anim;

        public void OnShow()
        {
            anim.SetBool("visible", true);
        }
        public void OnHide()
        {
            anim.SetBool("visible", false);
        }

        public void Awake()
        {
            anim = GetComponent<Animator>();
        }
    }

    public class UIShadow : MonoBehaviour
    {
        private GameObject viewShow;
        private GameObject viewHide;

        public void OnSwich()
        {
            // Flips the stored preference first and then shows the new value, so the screen and
            // the preference stay in step.
            view = PreferencesManager.instance.isShadowLight = !PreferencesManager.instance.isShadowLight;
        }
        /// <summary>
        /// Write-only: it changes which child is active and stores nothing.
        /// </summary>
        private bool view
        {
            set
            {
                viewShow.SetActive(value);
                viewHide.SetActive(!value);
            }
        }

        public void Awake()
        {
            viewShow = transform.FindChild("on").gameObject;
            viewHide = transform.FindChild("off").gameObject;
        }
        public void Start()
        {
            view = PreferencesManager.instance.isShadowLight;
        }
    }
    public class UISound : MonoBehaviour
    {
        private GameObject showOn;
        private GameObject showOff;
        /// <summary>
        /// Reads straight from PreferencesManager; setting it updates both the on and off children
        /// and the stored value.
        /// </summary>
        private bool soundEnable
        {
            get { return PreferencesManager.instance.soundsEnabled; }
            set
            {
                showOn.SetActive(value);
                showOff.SetActive(!value);
                PreferencesManager.instance.soundsEnabled = value;
            }
        }

        public void Awake()
        {
            showOn = transform.FindChild("on").gameObject;
            showOff = transform.FindChild("off").gameObject;
        }
        public void Start()
        {
            // Syncs the children with the stored value without writing it back.
            bool b = soundEnable;
            showOn.SetActive(b);
            showOff.SetActive(!b);
        }

        public void TurnOnOffSound()
        {
            soundEnable = !soundEnable;

            // Expects an AudioListener in the scene; its CameraSound, if present, is told the
            // setting changed.
            AudioListener a = FindObjectOfType<AudioListener>();
            CameraSound sy = a.GetComponent<CameraSound>();
            if (sy != null)
            {
                sy.OnChangeEnabled();
            }
        }
    }
}
