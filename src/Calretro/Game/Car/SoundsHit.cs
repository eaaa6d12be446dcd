using UnityEngine;

namespace Calretro.Game.Car {
    /// <summary>
    /// The car's hit sound, played when it runs over a zombie.
    /// </summary>
    public class SoundsHit : MonoBehaviour {
        public void PlaySoundHitMask() {
            GetComponent<AudioSource>().Play();
        }
    }
}
