using UnityEngine;
using Calretro.Game.UI.MenuMain.Shop;
using Calretro.Game.UI.MenuMain.Start;

namespace Calretro.Game.Preferences
{
    /// <summary>
    /// Saved progress and settings. Every member reads and writes PlayerPrefs at once, so nothing is
    /// cached here and progress survives a restart.
    /// </summary>
    public class PreferencesManager
    {
        private static PreferencesManager inst;

        /// <summary>
        /// Made on first use, so scripts can read preferences from their Awake.
        /// </summary>
        public static PreferencesManager instance
        {
            get { return inst ?? (inst = new PreferencesManager()); }
        }

        public int coinsCount
        {
            get { return PlayerPrefs.GetInt("coins", 0); }
            set { PlayerPrefs.SetInt("coins", value); }
        }

        public int allHitCount
        {
            get { return PlayerPrefs.GetInt("all_hits", 0); }
            set { PlayerPrefs.SetInt("all_hits", value); }
        }

        /// <summary>
        /// The attached gun row's name read as a number; 0 means no gun.
        /// </summary>
        public int gAttach
        {
            get { return PlayerPrefs.GetInt("g_attach", 0); }
            set { PlayerPrefs.SetInt("g_attach", value); }
        }

        /// <summary>
        /// Extra ammo fraction of the last item bought, e.g. 0.25 for a quarter more.
        /// </summary>
        public float iIncluded
        {
            get { return PlayerPrefs.GetFloat("i_included", 0f); }
            set { PlayerPrefs.SetFloat("i_included", value); }
        }

        public bool isShadowLight
        {
            get { return GetBool("shadow_light", true); }
            set { SetBool("shadow_light", value); }
        }

        public bool soundsEnabled
        {
            get { return GetBool("sounds", true); }
            set { SetBool("sounds", value); }
        }

        public bool isAv3t { get { return GetBool("av_3t", false); } set { SetBool("av_3t", value); } }
        public bool isAv100z { get { return GetBool("av_100z", false); } set { SetBool("av_100z", value); } }
        public bool isAv500z { get { return GetBool("av_500z", false); } set { SetBool("av_500z", value); } }
        public bool isAv100c { get { return GetBool("av_100c", false); } set { SetBool("av_100c", value); } }
        public bool isAv300c { get { return GetBool("av_300c", false); } set { SetBool("av_300c", value); } }

        public bool isUnlockHeatsink
        {
            get { return GetBool("heatsink", false); }
        }

        public int GetBestCountInLevel(string level)
        {
            return PlayerPrefs.GetInt("best_" + level, 0);
        }

        public void SetBestCountInLevel(string level, int count)
        {
            PlayerPrefs.SetInt("best_" + level, count);
        }

        public void UnlockG(UIGun gun)
        {
            coinsCount -= gun.price;
            SetBool("gun_" + gun.name, true);
        }

        public bool IsUnlockG(UIGun gun)
        {
            return GetBool("gun_" + gun.name, false);
        }

        public void UnlockI(UIItem item)
        {
            coinsCount -= item.price;
            SetBool("item_" + item.name, true);
        }

        public bool IsUnlockI(UIItem item)
        {
            return GetBool("item_" + item.name, false);
        }

        public void UnlockHeatsink(UIItemHeadsink heatsink)
        {
            coinsCount -= heatsink.price;
            SetBool("heatsink", true);
        }

        /// <summary>
        /// Pays unlockCost and answers true; when the coins are short it changes nothing.
        /// </summary>
        public bool UnlockLevel(UILevel level)
        {
            if (!IsCanUnlockLevel(level))
                return false;
            coinsCount -= level.unlockCost;
            SetBool("level_" + level.levelName, true);
            return true;
        }

        public bool IsUnlockingLevel(UILevel level)
        {
            return GetBool("level_" + level.levelName, false);
        }

        public bool IsCanUnlockLevel(UILevel level)
        {
            return coinsCount >= level.unlockCost;
        }

        private static bool GetBool(string key, bool byDefault)
        {
            return PlayerPrefs.GetInt(key, byDefault ? 1 : 0) == 1;
        }

        private static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }
    }
}
