using UnityEngine;
using System.Collections.Generic;

namespace Calretro.Game.Car.Guns {
    /// <summary>
    /// Holds the car's guns, its children in order; at most one is turned on.
    /// </summary>
    public class GunManager : MonoBehaviour {
        List<Gun> guns = new List<Gun>();

        public Gun currentGun {
            get;
            private set;
        }

        /// <summary>
        /// Turns on gun N (0-based) and makes it the current one.
        /// </summary>
        public int activeGun {
            set {
                currentGun = guns[value];
                currentGun.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The car is gone: the gun goes with it.
        /// </summary>
        public void HideGun() {
            if(currentGun != null) {
                currentGun.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The gun stays in view but stops firing.
        /// </summary>
        public void StopGun() {
            if(currentGun != null) {
                currentGun.enabled = false;
            }
        }

        public void Awake() {
            foreach(Transform t in transform) {
                Gun g = t.GetComponent<Gun>();
                if(g != null) {
                    guns.Add(g);
                    t.gameObject.SetActive(false);
                }
            }
        }
    }
}
