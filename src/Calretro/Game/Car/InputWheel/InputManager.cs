using UnityEngine;

namespace Calretro.Game.Car.InputWheel {
    /// <summary>
    /// The player's steer and throttle, each -1..1, read from the input axes.
    /// </summary>
    public class InputManager {
        static InputManager instance;

        public static InputManager Instance {
            get {
                return instance ?? (instance = new InputManager());
            }
        }

        public float Steer {
            get {
                return Mathf.Clamp(Input.GetAxis("Horizontal"), -1f, 1f);
            }
        }

        public float Throttle {
            get {
                return Mathf.Clamp(Input.GetAxis("Vertical"), -1f, 1f);
            }
        }
    }
}
