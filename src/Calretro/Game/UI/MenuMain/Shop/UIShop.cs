/*
 * Drives the shop panel, which shows and hides through an Animator bool and switches between a
 * guns tab and an items tab. Exactly one tab is active at a time, and its button is made
 * non-interactable so the active tab can't be chosen again. Entries are the children of each tab's
 * first child, and the refresh methods ask each UIGun or UIItem there to recheck itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Calretro.Game.UI.MenuMain.Shop
{
    public class UIShop : MonoBehaviour {
	
        private Animator anim;
        private GameObject guns;
        private GameObject items;
        private Button bGuns;
        private Button bItems;

        public void OnShow()
        {
            // Prices are rechecked before the panel animates in, so it opens with current values.
            OnPricesRefresh();
            anim.SetBool("show", true);
        }

        public void OnHide()
        {
            anim.SetBool("show", false);
        }

        public void OnClickGuns()
        {
            items.SetActive(false);
            guns.SetActive(true);
            bGuns.interactable = false;
            bItems.interactable = true;
        }

        public void OnClickItems()
        {
            guns.SetActive(false);
            items.SetActive(true);
            bItems.interactable = false;
            bGuns.interactable = true;
        }

        /// <summary>
        /// Called when one gun's attachment changes; every other gun rechecks its own, and the
        /// caller is skipped.
        /// </summary>
        public void OnGAttachRefresh(UIGun gun)
        {
            UIGun ugun;
            // Children without a UIGun component are ignored.
            foreach (Transform t in guns.transform.GetChild(0))
            {
                ugun = t.GetComponent<UIGun>();
                if (ugun != null && ugun != gun)
                    ugun.OnCheckAttach();
            }
        }

        public void OnPricesRefresh()
        {
            UIGun ugun;
            foreach (Transform t in guns.transform.GetChild(0))
            {
                ugun = t.GetComponent<UIGun>();
                if (ugun != null)
                    ugun.OnCheckPrices();
            }

            UIItem uitem;
            foreach (Transform t in items.transform.GetChild(0))
            {
                uitem = t.GetComponent<UIItem>();
                if (uitem != null)
                    uitem.OnCheckPrices();
            }
        }

        public void Awake()
        {
            anim = GetComponent<Animator>();
            guns = transform.FindChild("Panel/guns").gameObject;
            items = transform.FindChild("Panel/items").gameObject;
            bGuns = transform.FindChild("b_guns").GetComponent<Button>();
            bItems = transform.FindChild("b_items").GetComponent<Button>();

            // The shop opens on the guns tab by default.
            bGuns.interactable = false;
            bItems.interactable = true;

            guns.SetActive(true);
            items.SetActive(false);
        }
    }
}
