/*
 * Counts hits in the current run and adds each one to the lifetime total. Whenever the run passes
 * the stored best for the loaded scene, it saves the new best at once and flags it for the
 * leaderboard. A new-high banner shows for 1.5 s, at most once per component, and never when the
 * level had no best before. OnSaveMaxHitCount posts only a flagged run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Calretro.Game.SocialCenter;
using Calretro.Game.Preferences;


namespace Calretro.Game.UI
{
    public class UIHitsCount : MonoBehaviour
    {

        private Text txt;
        private Animator anim;
        private GameObject newHigh;

        private bool lockShowHigh;

        private int hitCountCurrent = 0;
        private bool saveBestHitCount;
        private bool isZeroFirst;

        public void OnHitCount(int val)
        {
            // The best is read before the run is updated, so it is the previous best. For example,
            // best 10 with the run at 10: adding 1 makes 11 > 10, which saves 11.
            int bestHitsCount = PreferencesManager.instance.GetBestCountInLevel(Application.loadedLevelName);

            PreferencesManager.instance.allHitCount += val;

            hitCountCurrent += val;

            txt.text = hitCountCurrent.ToString();
            if (hitCountCurrent > bestHitsCount)
            {
                if (!isZeroFirst && !lockShowHigh)
                    StartCoroutine(ShowHigh());
                PreferencesManager.instance.SetBestCountInLevel(Application.loadedLevelName, hitCountCurrent);
                saveBestHitCount = true;
            }

            SocialCenterManager.instance.Av100z();
            SocialCenterManager.instance.Av500z();
        }


        public void OnSaveMaxHitCount()
        {
            if (saveBestHitCount)
                SocialCenterManager.instance.SetResultToLeaderboard(SocialCenterManager.LeaderboardId(Application.loadedLevelName), hitCountCurrent, (bool success) => { });
        }

        public void OnZoom()
        {
            anim.SetBool("zoom", true);
        }

        public void Awake()
        {
            txt = transform.FindChild("frame/counter_hits").GetComponent<Text>();
            anim = GetComponent<Animator>();
            newHigh = transform.FindChild("new_hiscore").gameObject;

            lockShowHigh = false;

            // Fixed in Awake, so a best saved during this run does not later allow the banner.
            isZeroFirst = PreferencesManager.instance.GetBestCountInLevel(Application.loadedLevelName) == 0;
        }

        public void Start()
        {
            hitCountCurrent = 0;
            txt.text = "0";

            saveBestHitCount = false;
        }

        IEnumerator ShowHigh()
        {
            // Set before the first yield, so a second hit in the same frame cannot start another
            // banner.
            lockShowHigh = true;
            
            newHigh.SetActive(true);

            yield return new WaitForSeconds(1.5f);

            newHigh.SetActive(false);
        }
    }
}
