/*
 * Controls one level card in a horizontal ScrollRect. Awake picks a play, unlockable or locked
 * button state, and the buttons either load the level or try to unlock it. UILevelsChange calls
 * UpdateScrollVelocity each frame on the nearest card, which pulls the scroll toward that card.
 */
using UnityEngine;
using Calretro.Game.Preferences;
using UnityEngine.UI;

namespace Calretro.Game.UI.MenuMain.Start
{
    public class UILevel : MonoBehaviour {

        public string levelName;
        public int unlockCost = 100;

        private RectTransform anchor;
        private RectTransform me;
        private ScrollRect scrollRect;

        private Button button;
        private Button bUnlock;

        private static readonly float LOW_SPEED = 280;

		/// <summary>
		/// Signed world-space x distance from the Anchor. anchor is only assigned at the end of
		/// Awake, so this cannot be read before then.
		/// </summary>
		public float AnchorDistance{get{return transform.position.x - anchor.position.x; }}

        public void OnGo()
        {
            // While MenuTransitions reports a fade-out, taps do nothing. Otherwise the scene load
            // is deferred to the fade's completion callback.
            if (!MenuTransitions.instance.isFadeOut)
            {
                SoundMusicManager.instance.OnVolumeDownAndDestroy();
                Adverts.AdvertAdmob.instance.HideAdmob();
				MenuTransitions.instance.FadeOut(()=>{Application.LoadLevel(levelName);});
            }
        }

        public void OnUnlock()
        {
			if(PreferencesManager.instance.UnlockLevel(this)){
				ButtonPlay ();
			}
        }

        public void Awake()
        {
			me = transform as RectTransform; 
			button = transform.FindChild ("B_Play").GetComponent<Button>();
			bUnlock = transform.FindChild ("B_Unlock").GetComponent<Button>();
			bUnlock.transform.FindChild ("price").GetComponent<Text>().text = unlockCost.ToString();

			// A card whose GameObject is named "1" is always playable. Other cards become
			// playable, unlockable or locked according to PreferencesManager.
			if (name == "1") {
					ButtonPlay();
			} else if (PreferencesManager.instance.IsUnlockingLevel(this)) {
					ButtonPlay();
			} else if (PreferencesManager.instance.IsCanUnlockLevel(this)){
					ButtonCanUnlock();
			}else{
					ButtonCanNotUnlock();
			}

			// The ScrollRect must be the card's grandparent, and Anchor a direct child of it.
			scrollRect = transform.parent.parent.GetComponent<ScrollRect>();
			anchor = scrollRect.transform.FindChild("Anchor").GetComponent<RectTransform>();
        }


        public void UpdateScrollVelocity()
        {
            Vector2 offset = new Vector2(anchor.position.x - me.position.x, 0);
            // Within 90 units of the anchor, velocity is multiplied by 0.8 each frame, which damps
            // the motion near the target.
            float scroll = offset.magnitude < 90 ? 0.8f : 1;

			Vector2 velocity = scrollRect.velocity;
            // The pull applies only below 280 units/s. For example, an offset of 100 at deltaTime
            // 0.02 adds 100*20*0.02 = 40 to the x velocity.
            if (Mathf.Abs(scrollRect.velocity.x) < LOW_SPEED)
            {
                velocity = scrollRect.velocity + (offset * 20) * Time.deltaTime;
            }
            scrollRect.velocity = velocity * scroll;
        }

        // State
		public void ButtonPlay(){ button.gameObject.SetActive (true); bUnlock.gameObject.SetActive (false); }
        private void ButtonCanUnlock()
        { button.gameObject.SetActive(false); bUnlock.gameObject.SetActive(true); bUnlock.interactable = true; }

        private void ButtonCanNotUnlock()
        { button.gameObject.SetActive(false); bUnlock.gameObject.SetActive(true); bUnlock.interactable = false; }
    }
}
