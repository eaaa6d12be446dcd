/*
 * Shop rows for guns, ammo items and the heatsink, drawn from saved progress in
 * PreferencesManager. Each row finds its child widgets by name in Awake, writes its price in Start
 * and then runs OnCheckPrices, which shows the buy button only when the thing is not owned and the
 * coins cover the price, and shows got_it once it is owned. A buy click pays through
 * PreferencesManager, asks the UIShop four parents up to refresh prices and shows buy_anim for one
 * second. Gun rows also carry a BAttach, which mounts a gun by storing the row's name as a number
 * in gAttach.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Calretro.Game.Preferences;

namespace Calretro.Game.UI.MenuMain.Shop
{
    class BAttach
    {
        private UIGun parent;
        private Button button;
        private GameObject on;
        private GameObject off;
        private GameObject mounted;

        /// <summary>
        /// root is the gun row: b_attach must be its direct child with on and off inside it, and
        /// t_mounted sits beside the button; the row is drawn detached until active or attach is
        /// set.
        /// </summary>
        public BAttach(Transform root)
        {
            button = root.FindChild("b_attach").GetComponent<Button>();
            on = button.transform.FindChild("on").gameObject;
            off = button.transform.FindChild("off").gameObject;
            mounted = button.transform.parent.FindChild("t_mounted").gameObject;
            ShowDetached();
        }
        public bool active
        {
            // Redraws from gAttach before showing the button, so a row that has just become owned
            // shows the mounted label when its number is the stored one.
            set
            {
                if (attach)
                    ShowAttached();
                else
                    ShowDetached();
                button.gameObject.SetActive(value);
            }
            get
            {
                return button.gameObject.activeSelf;
            }
        }
        public bool attach
        {
            get
            {
                // The row's GameObject name must parse as an int, or int.Parse throws; 0 in
                // gAttach stands for no gun.
                return PreferencesManager.instance.gAttach == int.Parse(gun.name);
            }
            set
            {
                if (value)
                {
                    PreferencesManager.instance.gAttach = int.Parse(gun.name);
                    ShowAttached();
                }
                else
                {
                    // Clears gAttach only when this row is the mounted one, so with gAttach 3,
                    // detaching row 5 leaves gun 3 mounted.
                    if (attach)
                    {
                        PreferencesManager.instance.gAttach = 0;
                    }
                    ShowDetached();
                }
            }
        }
        public UIShop shop
        {
            // The button is a direct child of the row, so five parents up from it is the same
            // UIShop that the rows reach four parents up.
            get { return button.transform.parent.parent.parent.parent.parent.GetComponent<UIShop>(); }
        }

        private UIGun gun
        {
            get { return button.transform.parent.GetComponent<UIGun>(); }
        }

        private void ShowAttached()
        {
            off.SetActive(true);
            on.SetActive(false);
            mounted.SetActive(true);
        }
        private void ShowDetached()
        {
            on.SetActive(true);
            off.SetActive(false);
            mounted.SetActive(false);
        }

    }
    public class UIGun : MonoBehaviour
    {
        public int price = 1;

        private Button bBuy;
        private BAttach bAttach;
        private Text txtPrice;
        private GameObject gotIt;
        private GameObject buyShow;

        /// <summary>
        /// No coin check here: the buy button is only active when OnCheckPrices found the price
        /// covered; UnlockG takes the price from coinsCount and marks this row's name as owned.
        /// </summary>
        public void BClick()
        {
            PreferencesManager.instance.UnlockG(this);
            transform.parent.parent.parent.parent.GetComponent<UIShop>().OnPricesRefresh();

            StartCoroutine(BuyShow());
        }
        public void AClick()
        {
            // Acts only for an owned gun, since OnCheckPrices hides the attach button otherwise;
            // the shop is then told which row changed.
            if (bAttach.active)
            {
                bAttach.attach = !bAttach.attach;
                bAttach.shop.OnGAttachRefresh(this);
            }
        }
        public void OnCheckAttach()
        {
            // Setting false leaves gAttach alone when this row is not the mounted one, so every
            // row can be rechecked without undoing another.
            bAttach.attach = PreferencesManager.instance.gAttach == int.Parse(name);
        }
        public void OnCheckPrices()
        {
            // Example: a price of 50 with 49 coins leaves the buy button hidden; with 50 coins it
            // shows.
            if (PreferencesManager.instance.IsUnlockG(this))
            {
                bBuy.gameObject.SetActive(false);
                bAttach.active = true;
                gotIt.SetActive(true);
            }
            else
            {
                gotIt.SetActive(false);
                bAttach.active = false;

                if (price <= PreferencesManager.instance.coinsCount)
                {
                    bBuy.gameObject.SetActive(true);
                }
                else
                {
                    bBuy.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// OnCheckPrices and AClick use fields set only here, so they must not run before Awake;
        /// the buy button and got_it start hidden until Start decides.
        /// </summary>
        public void Awake()
        {
            bBuy = transform.FindChild("b_buy").GetComponent<Button>();
            bAttach = new BAttach(transform);
            txtPrice = transform.FindChild("price").GetComponent<Text>();
            gotIt = transform.FindChild("got_it").gameObject;
            buyShow = transform.FindChild("buy_anim").gameObject;
            bBuy.gameObject.SetActive(false);
            gotIt.SetActive(false);
        }

        public void Start()
        {
            txtPrice.text = price.ToString() + " c";
            OnCheckPrices();
        }

        private IEnumerator BuyShow()
        {
            buyShow.SetActive(true);

            yield return new WaitForSeconds(1.0f);

            buyShow.SetActive(false);
        }
    }
    public class UIItem : MonoBehaviour
    {
        public int price = 1;
        public float capacity = 0.25f;

        private Button bBuy;
        private Text txtPrice;
        private GameObject gotIt;
        private GameObject buyShow;

        public void BClick()
        {
            PreferencesManager.instance.UnlockI(this);
            // Overwrites iIncluded, so the item bought last wins: buying a 0.25 item after a 0.5
            // one leaves 0.25.
            PreferencesManager.instance.iIncluded = capacity;
            transform.parent.parent.parent.parent.GetComponent<UIShop>().OnPricesRefresh();
            StartCoroutine(BuyShow());
        }

        public void OnCheckPrices()
        {
            if (PreferencesManager.instance.IsUnlockI(this))
            {
                // The owned branch looks up its own widgets, so it also works when called before
                // Awake.
                if (bBuy == null)
                {
                    bBuy = transform.FindChild("b_buy").GetComponent<Button>();
                }
                if (gotIt == null)
                {
                    gotIt = transform.FindChild("got_it").gameObject;
                }

                bBuy.gameObject.SetActive(false);
                gotIt.SetActive(true);

            }
            else
            {
                // Before Awake an unowned row is left alone; Awake hides the button and Start runs
                // this check again.
                if (bBuy == null)
                {
                    return;
                }

                if (price <= PreferencesManager.instance.coinsCount)
                {
                    bBuy.gameObject.SetActive(true);
                }
                else
                {
                    bBuy.gameObject.SetActive(false);
                }
            }
        }

        public void Awake()
        {
            txtPrice = transform.FindChild("price").GetComponent<Text>();
            bBuy = transform.FindChild("b_buy").GetComponent<Button>();
            gotIt = transform.FindChild("got_it").gameObject;
            buyShow = transform.FindChild("buy_anim").gameObject;
            bBuy.gameObject.SetActive(false);
            gotIt.SetActive(false);
        }
        public void Start()
        {
            txtPrice.text = price.ToString() + " c";
            OnCheckPrices();
        }

        private IEnumerator BuyShow()
        {
            buyShow.SetActive(true);

            yield return new WaitForSeconds(1.0f);

            buyShow.SetActive(false);
        }
    }
    public class UIItemHeadsink : MonoBehaviour
    {
        public int price = 1;

        private Button bBuy;
        private Text txtPrice;
        private GameObject gotIt;
        private GameObject buyShow;

        public void BHeatsinkClick()
        {
            // Pays first, so the closing OnCheckPrices sees the heatsink owned and swaps the buy
            // button for got_it.
            PreferencesManager.instance.UnlockHeatsink(this);
            transform.parent.parent.parent.parent.GetComponent<UIShop>().OnPricesRefresh();
            StartCoroutine(BuyShow());
            OnCheckPrices();
        }
        public void OnCheckPrices()
        {
            // If called before Awake, the row stays as Awake leaves it; Start shows it later.
            if (bBuy == null)
            {
                return;
            }

            // Every heatsink row reads one shared saved key rather than one per row name, so
            // owning it shows every such row as owned.
            if (PreferencesManager.instance.isUnlockHeatsink)
            {
                bBuy.gameObject.SetActive(false);
                gotIt.SetActive(true);
            }
            else
            {
                if (price <= PreferencesManager.instance.coinsCount)
                {
                    bBuy.gameObject.SetActive(true);
                }
                else
                {
                    bBuy.gameObject.SetActive(false);
                }
            }
        }

        public void Awake()
        {
            txtPrice = transform.FindChild("price").GetComponent<Text>();
            bBuy = transform.FindChild("b_buy").GetComponent<Button>();
            gotIt = transform.FindChild("got_it").gameObject;
            buyShow = transform.FindChild("buy_anim").gameObject;
            bBuy.gameObject.SetActive(false);
            gotIt.SetActive(false);
        }

        public void Start()
        {
            txtPrice.text = price.ToString() + " c";
            OnCheckPrices();
        }
        private IEnumerator BuyShow()
        {
            buyShow.SetActive(true);

            yield return new WaitForSeconds(1.0f);

            buyShow.SetActive(false);
        }
    }
}
