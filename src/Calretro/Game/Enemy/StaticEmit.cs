using UnityEngine;

namespace Calretro.Game.Enemy {
    /// <summary>
    /// Names the particle effect that a surface raises under the car (see FallOutUnder).
    /// </summary>
    public class StaticEmit : MonoBehaviour {
        public string emitName;
    }
}
