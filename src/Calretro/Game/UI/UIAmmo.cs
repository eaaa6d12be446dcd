/*
 * Stores the ammo count only as the text of the frame/counter_ammo label. The getter parses the
 * text back, yielding 0 when it is not an integer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Calretro.Game.UI
{
    public class UIAmmo : MonoBehaviour {

        private Text txt;

        public int AmmoCount
        {
            set 
            {
                txt.text = value.ToString();
            }

            get
            {
                int k = 0;
                int.TryParse(txt.text, out k);
                return k;
            }
        }

        public void Awake()
        {
            txt = transform.FindChild("frame/counter_ammo").GetComponent<Text>();
        }
    }
}
