/*
 * Collects the UILevel components of direct children once in Awake. Each frame it then finds the
 * card with the smallest absolute AnchorDistance and lets only that card adjust the scroll
 * velocity.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Calretro.Game.UI.MenuMain.Start
{
    public class UILevelsChange : MonoBehaviour {

        private LinkedList<UILevel> levels = new LinkedList<UILevel>();

        public void Awake()
        {
            UILevel l;
            foreach(Transform t in transform)
            {
                l = t.GetComponent<UILevel>();
                if(l != null)
                    levels.AddLast(l);
            }
        }

        public void Update()
        {
            // 99999 acts as infinity. If there are no cards, or every card is farther than that,
            // no card is chosen and the scroll is untouched.
            float min = 99999;
            float dist = 0;

            UILevel level = null;
            foreach (UILevel l in levels)
            {
				dist = Mathf.Abs(l.AnchorDistance);
                if (dist < min)
                {
                    min = dist;
                    level = l;
                }
            }

            if (level != null)
                level.UpdateScrollVelocity();
        }

    }
}
