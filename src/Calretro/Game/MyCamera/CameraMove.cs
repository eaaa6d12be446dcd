/*
 * Follows the Player-tagged car on the ground plane. The camera keeps its own height and uses its
 * starting x and z as the offset, so from (2, 10, -5) with the car at (3, 0, 4) it moves to (5,
 * 10, -1).
 */
using UnityEngine;

namespace Calretro.Game.MyCamera {
    public class CameraMove : MonoBehaviour {
        Transform car;
        Vector3 firstPosition;

        public void Start() {
            car = GameObject.FindWithTag("Player").transform;
            firstPosition = transform.position;
            firstPosition.y = 0;
        }

        public void Update() {
            Vector3 newTarget = transform.position;
            newTarget.x = car.position.x;
            newTarget.z = car.position.z;
            transform.position = newTarget + firstPosition;
        }
    }
}
