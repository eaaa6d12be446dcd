using UnityEngine;

namespace Calretro.Game.Car {
    /// <summary>
    /// One wheel of the car: the WheelCollider at WheelColliders/name and its mesh at
    /// WheelTransform/name, driven from the car's settings and the player's input.
    /// </summary>
    public class Wheel {
        public enum WheelType {
            SteerAndMotor, Steer, Motor, JustAWheel
        }

        public WheelCollider WheelColli {
            get;
            private set;
        }

        Car car;
        Transform mesh;
        WheelType type;
        bool brake;
        bool invertSteer;
        float spin;

        public Wheel(Car car, string name, WheelType type, bool brake = false, bool invertSteer = false) {
            this.car = car;
            this.type = type;
            this.brake = brake;
            this.invertSteer = invertSteer;
            WheelColli = car.transform.FindChild(Car.WHEELS + "/" + name).GetComponent<WheelCollider>();
            mesh = car.transform.FindChild(Car.WHEELS_TRANSFORM + "/" + name);
        }

        /// <summary>
        /// Motor wheels pull only inside (-maxReverseSpeed, topSpeed); brake wheels slow the car
        /// with no throttle and brake hard when the throttle opposes the motion; steer wheels turn
        /// less as the speed nears lowestSteerAtSpeed.
        /// </summary>
        public void FixedUpdate() {
            float throttle = car.InputManager.Throttle;
            float speed = car.CurrentSpeed;
            if(type == WheelType.SteerAndMotor || type == WheelType.Motor) {
                bool inRange = speed > -car.maxReverseSpeed && speed < car.topSpeed;
                WheelColli.motorTorque = inRange ? car.maxTorque * throttle : 0;
            }
            if(brake) {
                if(throttle == 0) {
                    WheelColli.brakeTorque = car.decellarationSpeed;
                } else if(speed * throttle < 0) {
                    WheelColli.brakeTorque = car.maxBrakeTorque;
                } else {
                    WheelColli.brakeTorque = 0;
                }
            }
            if(type == WheelType.SteerAndMotor || type == WheelType.Steer) {
                float angle = Mathf.Lerp(car.lowSpeedSteerAngel, car.highSpeedSteerAngel, Mathf.Abs(speed) / car.lowestSteerAtSpeed);
                WheelColli.steerAngle = angle * car.InputManager.Steer * (invertSteer ? -1 : 1);
            }
        }

        /// <summary>
        /// Spins the mesh by the collider's rpm (6 degrees a second per rpm) and turns it by the
        /// steer angle.
        /// </summary>
        public void Update() {
            spin = Mathf.Repeat(spin + WheelColli.rpm * 6f * Time.deltaTime, 360f);
            mesh.localRotation = Quaternion.Euler(0, WheelColli.steerAngle, 0) * Quaternion.Euler(spin, 0, 0);
        }
    }
}
