/*
 * Shows the stored best count for a level and hides itself when that best is below 1. The level
 * comes from the parent UILevel's levelName, or from the loaded scene when there is no such
 * parent.
 */
using UnityEngine;
using UnityEngine.UI;
using Calretro.Game.Preferences;
using Calretro;

namespace Calretro.Game.UI.MenuMain.Start
{
    public class UIBest : MonoBehaviour
    {

        private Text bestCount;

        public void Awake()
        {
            // Requires a direct child named best_count that has a Text component.
            bestCount = transform.FindChild("best_count").GetComponent<Text>();
        }

        public void Start()
        {
            UILevel parent = transform.parent.GetComponent<UILevel>();
            string level = parent != null ? parent.levelName : Application.loadedLevelName;
            bestCount.text = PreferencesManager.instance.GetBestCountInLevel(level).ToString();
            if (PreferencesManager.instance.GetBestCountInLevel(level) < 1)
                gameObject.SetActive(false);
        }

    }
}
