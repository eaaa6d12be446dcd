using UnityEngine;

namespace Calretro.Game.MyCamera {
    public class CameraShake : MonoBehaviour {
        public float shakeScale = 1;
        public float maxTimeActive = 0.3f;

        float currentTimeActive;
        Transform mainCamera;

        float xDegrees, yDegrees;
        // The height offset of the last frame: CameraMove keeps the camera's height, so it is
        // taken off again before the next one, and the shake's last frame adds none.
        float lastOffsetY;

        /// <summary>
        /// Each enable restarts the shake for maxTimeActive seconds, so shaking again means
        /// disabling and re-enabling the component.
        /// </summary>
        public void OnEnable() {
            currentTimeActive = maxTimeActive;
            mainCamera = GameObject.FindWithTag("MainCamera").transform;
        }

        /// <summary>
        /// Runs in LateUpdate so the offset lands after CameraMove has placed the camera this
        /// frame.
        /// </summary>
        public void LateUpdate() {
            // A paused game (timeScale 0) does not use up the shake time.
            if(Time.timeScale == 0 || currentTimeActive <= 0) {
                return;
            }
            currentTimeActive -= Time.deltaTime;

            // The two axes use different angular rates (2500 and 4000 degrees per second), so the
            // motion does not retrace one straight line.
            xDegrees += 2500 * Time.deltaTime * shakeScale;
            yDegrees += 4000 * Time.deltaTime * shakeScale;
            Vector3 newCameraPos = mainCamera.position;          
            newCameraPos.y -= lastOffsetY;
            // Each sine lies in [-1, 1], so the camera is off by at most 0.15 units per axis.
            Vector3 offset = currentTimeActive > 0 ? new Vector3(Mathf.Sin(Mathf.Deg2Rad*xDegrees), Mathf.Sin(Mathf.Deg2Rad*yDegrees))*0.15f : Vector3.zero;
            lastOffsetY = offset.y;
            newCameraPos += offset;
            mainCamera.position = newCameraPos;
        }
    }
}
