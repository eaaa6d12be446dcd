/*
 * Mirrors the shared coin total from PreferencesManager in a label. The label refreshes every 0.1
 * s, and immediately when coins are added here. If a poll finds the total lower than before, a
 * falling-coins object shows for one second. Adding coins also runs both coin achievement checks.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Calretro.Game.Preferences;
using Calretro.Game.SocialCenter;


namespace Calretro.Game.UI
{
    public class UICoinsCount : MonoBehaviour
    {

        private Text txt;
        private float time;
        private GameObject fallCoins;

        private float NextTime { get { return Time.time + 0.1f; } }

        public void OnCoinCount(int val)
        {
            PreferencesManager.instance.coinsCount += val;
            WriteTxt();

            SocialCenterManager.instance.Av100c();
            SocialCenterManager.instance.Av300c();
        }

        public void Awake()
        {
            txt = transform.FindChild("frame/counter_coins").GetComponent<Text>();
            fallCoins = transform.FindChild("frame/t_coins/fallcoin").gameObject;
        }

        private int lastValue;
        public void Start()
        {
            time = NextTime;

            lastValue = PreferencesManager.instance.coinsCount;
        }

        public void Update()
        {
            if (Time.time > time)
            {
                WriteTxt();
                int currentCount = PreferencesManager.instance.coinsCount;
                // For example, 250 at the last poll and 200 now starts the one-second animation; a
                // rise or an unchanged total does not.
                if (currentCount < lastValue) StartCoroutine(FallCoinsShow());

                lastValue = currentCount;
            }
        }

        private void WriteTxt()
        {
            txt.text = PreferencesManager.instance.coinsCount.ToString();
            // Resetting the timer here also pushes the next poll back by 0.1 s.
            time = NextTime;
        }

        IEnumerator FallCoinsShow()
        {
            fallCoins.SetActive(true);
            yield return new WaitForSeconds(1);
            fallCoins.SetActive(false);
        }
        
        
    }
}
