/*
 * Sets this light to hard shadows or none from the shadow preference when it starts.
 */
using UnityEngine;
using Calretro.Game.Preferences;

namespace Calretro.Game.MyCamera {
    public class LightShadow : MonoBehaviour {
        public void Start() {
            GetComponent<Light>().shadows = PreferencesManager.instance.isShadowLight ? LightShadows.Hard : LightShadows.None;
        }
    }
}
