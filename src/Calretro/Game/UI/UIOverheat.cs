/*
 * Draws a heat bar whose x scale is 1 minus the value set. Reset runs a countdown that redraws the
 * bar from full width down to zero over the given time.
 */
using UnityEngine;

namespace Calretro.Game.UI
{
    public class UIOverheat : MonoBehaviour
    {

        private RectTransform bar;
        private float time;
        private Vector3 currentScale = Vector3.one;

        private float currentTime = -1;
        public float valueBar { set { bar.localScale = new Vector3(1 - Mathf.Clamp(value, 0, 1), 1, 1); } }

        public void Awake()
        {
            bar = transform.FindChild("frame/bar").GetComponent<RectTransform>();
            bar.localScale = new Vector3(0, 1, 1);
        }

        public void Update()
        {
            if (currentTime >= 0)
            {
				try{
                	currentScale.x = Mathf.Clamp(currentTime / time, 0, 1);
                	bar.localScale = currentScale;
				}catch(System.Exception){				
				}
                currentTime -= Time.deltaTime;
            }
        }



        public void Reset(float timeToReset)
        {
            // A new countdown starts only when none is running. For example, Reset(2) draws x at
            // 1, then 0.5 after one second, then 0 at the end.
            if (currentTime <= 0)
            {
                time = timeToReset;
                currentTime = timeToReset;
                currentScale = bar.localScale;
            }
        }
    }
}
