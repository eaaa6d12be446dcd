/*
 * Hides the pause button by setting the hide bool on its Animator, which is fetched in Awake.
 */
using UnityEngine;
using Calretro.Game.SocialCenter;

namespace Calretro.Game.UI
{
    public class UIButtonPause : MonoBehaviour {

        private Animator anim;

        public void OnHideButton()
        {
            anim.SetBool("hide", true);
        }


        public void Awake()
        {
            anim = GetComponent<Animator>();
        }
    }
}
