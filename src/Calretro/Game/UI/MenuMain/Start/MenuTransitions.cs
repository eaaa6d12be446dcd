/*
 * Coordinates the main menu: it opens the shop and options panels and runs a fade that fires a
 * callback once it completes. FadeOut starts the fade and stores the callback. Update polls the
 * fade Animator until its base layer reaches the On state, then calls the callback once and clears
 * it.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Calretro.Game.UI.MenuMain.Start
{
    public class MenuTransitions : MonoBehaviour
    {
        /// <summary>
        /// Scene-local singleton; a second copy destroys its own object.
        /// </summary>
        public static MenuTransitions instance { get; private set; }

        private UIStart start;
        private Shop.UIShop shop;
        private Options.UIOptions options;

        private Animator fade;
        private System.Action fadeEvt;

        /// <summary>
        /// True from FadeOut until the callback has run; a null callback leaves it false, and
        /// nothing is called.
        /// </summary>
        public bool isFadeOut
        {
            get { return fadeEvt != null; }
        }

        public void Awake()
        {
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
            start = transform.FindChild("Menu_Start").GetComponent<UIStart>();
            shop = transform.FindChild("Shop").GetComponent<Shop.UIShop>();
            options = transform.FindChild("Options").GetComponent<Options.UIOptions>();

            fade = transform.FindChild("Fade_menu").GetComponent<Animator>();
            fadeEvt = null;
        }


        public void Update()
        {
            if (fadeEvt != null)
                if (fade.GetCurrentAnimatorStateInfo(0).IsName("On"))
                {
                    fadeEvt();
                    fadeEvt = null;
                }
        }
        public void GotoShop()
        {
            shop.OnShow();
        }
        public void GotoOptions()
        {
            options.OnShow();
        }
        public void FadeOut(System.Action evt)
        {
            fade.SetBool("out", true);
            // A second call before the fade finishes replaces the pending callback.
            fadeEvt = evt;
        }
    }
}
