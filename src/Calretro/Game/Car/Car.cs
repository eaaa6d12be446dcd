/*
 * Drives the player vehicle through a small state machine. Start builds four Wheel objects from
 * child names and starts in StMove. FixedUpdate steps the wheels, derives CurrentSpeed and rolls
 * the body mesh, and Update advances the current state. StMove polls two ColliderHit triggers plus
 * the stuck and kill checks, then moves to one of three end states. Each end state shuts the car
 * down through TurnOffMe, queues the game-over view and settles in StDestroyDefinitively. Start
 * must run before the other callbacks use the wheels, colliders or states.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Calretro.Game.Car.InputWheel;
using Calretro.Game.Preferences;
using Calretro.Game.UI;
using Calretro.Game.SocialCenter;
using Calretro.Game.Car.Guns;

namespace Calretro.Game.Car {
    public class Car : UnitBase {
        public static readonly string WHEELS = "WheelColliders";
        public static readonly string WHEELS_TRANSFORM = "WheelTransform";
        public static readonly string WHEELS_FL = "FL";
        public static readonly string WHEELS_FR = "FR";
        public static readonly string WHEELS_RL = "RL";
        public static readonly string WHEELS_RR = "RR";

        public float lowestSteerAtSpeed = 50f;
        public float lowSpeedSteerAngel = 10f;
        public float highSpeedSteerAngel = 1f;
        public float decellarationSpeed = 30f;
        public float maxTorque = 50f;
        public float topSpeed = 150f;
        public float maxReverseSpeed = 50f;
        public float maxBrakeTorque = 100f;
        public float destroyPrefShowTime = 5;

        public float maxTiltCar = 7.5f;
        public Vector3 centerOfMass;
        public GameObject destroyShowPrefab;
        public bool invertControl;

        /// <summary>
        /// Single live car: the first Car to run Awake stores itself here, and any later one
        /// destroys its own GameObject.
        /// </summary>
        public static Car instance {
            get;
            private set;
        }

        public float CurrentSpeed {
            get;
            private set;
        }

        public bool Braked {
            get;
            private set;
        }

        public InputManager InputManager {
            get;
            private set;
        }

        /// <summary>
        /// True once the state machine no longer compares equal to a StMove delegate; every other
        /// state set here follows a wreck, a stuck car or a kill trigger.
        /// </summary>
        public bool IsDie {
            get {
                return states != new States.StateMethod(StMove);
            }
        }

        Wheel wheelFL, wheelFR, wheelRL, wheelRR;
        ColliderHit colliDestroy, colliFriction;

        States states;

        bool wheelsActive;

        GunManager guns;
        SoundsHit soundHits;       

        float stuckTime;
        bool isKillTrigger;

        Transform carMesh;
        float currentAngleTilt;

        public bool IsGunActive {
            get {
                return guns != null && guns.currentGun != null;
            }
        }

        /// <summary>
        /// Reading this getter has a side effect, so it must be read once per frame, as StMove
        /// does. Each read while slower than 3 units per second adds Time.deltaTime. More than 3 s
        /// of slow reads in a row make it true, which is about 181 reads at 60 frames per second.
        /// Any faster read clears the count.
        /// </summary>
        bool isStuck {
            get {
                if(rigidbody.velocity.magnitude < 3f) {
                    stuckTime += Time.deltaTime;
                    if(stuckTime > 3f) {
                        return true;
                    }
                } else {
                    stuckTime = 0;
                }
                return false;
            }            
        }

        public void OnCompleteAmmunition() {
            if(guns.currentGun != null) {
                guns.currentGun.OnCompleteAmmo();
            }
        }

        public void OnZombieHit() {
            soundHits.PlaySoundHitMask();
        }

        public void OnTriggerKill() {
            isKillTrigger = true;
        }

        public override void Awake() {
            base.Awake();
            if(instance == null) {
                instance = this;
            } else if(instance != this) {
                Destroy(gameObject);
            }
        }

        public void Start() {
            rigidbody.centerOfMass = centerOfMass;

            // Without invertControl the front pair steers and drives, and the rear pair is built
            // as JustAWheel with an extra true argument. With it the front pair only steers (flags
            // false, true) and the rear pair drives.
            if(!invertControl) {
                wheelFL = new Wheel(this, WHEELS_FL, Wheel.WheelType.SteerAndMotor);
                wheelFR = new Wheel(this, WHEELS_FR, Wheel.WheelType.SteerAndMotor);

                wheelRL = new Wheel(this, WHEELS_RL, Wheel.WheelType.JustAWheel, true);
                wheelRR = new Wheel(this, WHEELS_RR, Wheel.WheelType.JustAWheel, true);
            } else {
                wheelFL = new Wheel(this, WHEELS_FL, Wheel.WheelType.Steer, false, true);
                wheelFR = new Wheel(this, WHEELS_FR, Wheel.WheelType.Steer, false, true);

                wheelRL = new Wheel(this, WHEELS_RL, Wheel.WheelType.Motor);
                wheelRR = new Wheel(this, WHEELS_RR, Wheel.WheelType.Motor);
            }

            InputManager = InputManager.Instance;
            Braked = false;
            CurrentSpeed = 0;

            colliDestroy = transform.FindChild("Collider To Destroy").GetComponent<ColliderHit>();
            colliFriction = transform.FindChild("Collider Friction").GetComponent<ColliderHit>();

            states = new States(StMove);

            wheelsActive = true;
            soundHits = transform.FindChild("sound").GetComponent<SoundsHit>();
            isKillTrigger = false;

            carMesh = transform.FindChild("car");
            GunsManager();
        }       

        public void FixedUpdate() {
            // Wheel physics is stepped only until TurnOffMe clears wheelsActive; speed and tilt
            // below are still computed every step.
            if(wheelsActive) {
                wheelFL.FixedUpdate();
                wheelFR.FixedUpdate();
                wheelRL.FixedUpdate();
                wheelRR.FixedUpdate();
            }

            // Circumference 2·(22/7)·radius times rpm gives distance per minute; ×60 makes it per
            // hour and ÷1000 turns metres into kilometres if radius is in metres. Example: radius
            // 0.5 and 100 rpm give 3.143 × 100 × 60 / 1000 ≈ 18.86, rounded to 19.
            float speedWL = 2f * 22f / 7f * wheelFL.WheelColli.radius * wheelFL.WheelColli.rpm * 60 / 1000;
            float speedWR = 2f * 22f / 7f * wheelFR.WheelColli.radius * wheelFR.WheelColli.rpm * 60 / 1000;

            speedWL = Mathf.Round(speedWL);
            speedWR = Mathf.Round(speedWR);

            CurrentSpeed = (speedWL + speedWR) / 2f;

            TiltCar();
        }

        public void Update() {
            states.Update();
        }

        void GunsManager() {
            guns = transform.FindChild("Guns").GetComponent<GunManager>();

            // gAttach 0 or less means no gun and turns the gun UI off. A positive value is a
            // 1-based index, so 2 selects activeGun 1.
            int gunID = PreferencesManager.instance.gAttach;
            if(gunID > 0) {
                guns.activeGun = gunID - 1;

                int mA = guns.currentGun.maxAmmo;
                // Raises the gun's capacity by the preference fraction, rounded: maxAmmo 100 with
                // iIncluded 0.25 becomes 125. The result is written back onto the gun itself.
                mA += Mathf.RoundToInt(mA * PreferencesManager.instance.iIncluded);
                guns.currentGun.maxAmmo = mA;

                UIMain.instance.GunUIShow();
            } else {
                UIMain.instance.GunUIActive = false;
            }
        }

        IEnumerator ShowGameOver() {
            yield return new WaitForSeconds(1);
            UIMain.instance.OnGameOverView(true);
            UIMain.instance.GunUIHide();
        }

        /// <summary>
        /// hideCar false keeps the car mesh and wheels visible (the stuck case) and stops the gun
        /// instead of hiding it.
        /// </summary>
        void TurnOffMe(bool hideCar = true) {
            transform.FindChild("FallOutUnder").GetComponent<FallOutUnder>().OnStop();
            if(hideCar) {
                transform.FindChild("car").gameObject.SetActive(false);
            }
            // Every collider child is disabled in both cases, so no new contact reaches the
            // ColliderHit flags; only the car mesh and wheel visuals depend on hideCar.
            transform.FindChild("Collider Friction").gameObject.SetActive(false);
            transform.FindChild("ColliderTop").gameObject.SetActive(false);
            transform.FindChild("ColliderBottom").gameObject.SetActive(false);
            transform.FindChild("Collider To Destroy").gameObject.SetActive(false);
            transform.FindChild(WHEELS).gameObject.SetActive(false);
            if(hideCar) {
                transform.FindChild(WHEELS_TRANSFORM).gameObject.SetActive(false);
            }
            if(guns) {
                if(hideCar) {
                    guns.HideGun();
                } else {
                    guns.StopGun();
                }
            }

            wheelsActive = false;
            rigidbody.isKinematic = true;
            rigidbody.Sleep();
        }

        void TiltCar() {
            // The four steering angles are summed and divided by 48 to get a roll factor. Front
            // wheels at 12° each and rear at 0 give 24 / 48 = 0.5, and with maxTiltCar 7.5 the
            // mesh rolls 3.75° about its local forward axis.
            float newAngleFF = (wheelFL.WheelColli.steerAngle + wheelFR.WheelColli.steerAngle + wheelRL.WheelColli.steerAngle + wheelRR.WheelColli.steerAngle) / 48f;
            // Moves 6 × deltaTime of the remaining way each step (0.12 at a 0.02 s fixed step), so
            // the roll eases in and out instead of snapping.
            currentAngleTilt = Mathf.Lerp(currentAngleTilt, newAngleFF, Time.deltaTime * 6);
            carMesh.localRotation = Quaternion.AngleAxis(currentAngleTilt * maxTiltCar, Vector3.forward);
        }

        #region -----------    States   -----------

        IEnumerator<bool> StMove() {
            float liveTime = Time.time;
            bool isAv = PreferencesManager.instance.isAv3t;
            while(true) {
                // Checks run in a fixed order and the first match ends this state. A destroy hit
                // wins over being stuck, which wins over the kill trigger. Reading IsHit also
                // clears it.
                if(colliDestroy.IsHit) {
                    states.SetState(StDestroy);
                    break;
                }
                if(isStuck) {
                    states.SetState(StStuck);
                    break;
                }
                if(isKillTrigger) {
                    states.SetState(StKillTrigger);
                    break;
                }
                if(colliDestroy.IsHitCrash) {
                    UnitBase ub = colliDestroy.CurrentHitCrashObject.GetComponent<UnitBase>();
                    if(ub) {
                        ub.OnHit(rigidbody.velocity);
                    }
                }
                if(colliFriction.IsHitCrash) {
                    UnitBase ub = colliFriction.CurrentHitCrashObject.GetComponent<UnitBase>();
                    if(ub != null) {
                        Vector3 pos = ub.transform.position;
                        Vector3 myPos = transform.position;
                        float speed = rigidbody.velocity.magnitude;
                        // Friction contacts push the unit away from the car at 40% of the car's
                        // speed: at 10 units per second the push vector has length 4.
                        ub.OnHit((pos - myPos).normalized * (speed * 0.4f));
                    }
                }

                if(wheelsActive) {
                    wheelFL.Update();
                    wheelFR.Update();
                    wheelRL.Update();
                    wheelRR.Update();
                }

                // The 3 s achievement is asked for once, when the car has lived 3 s in this state.
                if(!isAv && Time.time - liveTime >= 3) {
                    SocialCenterManager.instance.Av3t();
                    isAv = true;
                }

                yield return true;
            }
        }

        IEnumerator<bool> StDestroy() {
            UnitBase ub = colliDestroy.CurrentHitObject.GetComponent<UnitBase>();
            if(ub) {
                ub.OnHit();
            }
            TurnOffMe();
            if(destroyShowPrefab) {
                Instantiate(destroyShowPrefab, transform.position, transform.rotation);
            }
            StartCoroutine(ShowGameOver());
            yield return true;     // delay
            states.SetState(StDestroyDefinitively);
        }

        IEnumerator<bool> StKillTrigger() {
            TurnOffMe();
            StartCoroutine(ShowGameOver());
            yield return true;     // delay
            states.SetState(StDestroyDefinitively);
        }

        IEnumerator<bool> StStuck() {
            TurnOffMe(false);
            StartCoroutine(ShowGameOver());
            yield return true;     // delay
            states.SetState(StDestroyDefinitively);
        }

        IEnumerator<bool> StDestroyDefinitively() {
            // The hit count is saved once on entry. The loop then keeps CurrentSpeed at 0 each
            // step, because FixedUpdate still rewrites it from the wheel colliders.
            UIMain.instance.OnHitCountSave();
            while(true) {
                CurrentSpeed = 0;
                yield return true;
            }
        }

        #endregion

    }

    /// <summary>
    /// Reports trigger contacts of its GameObject as read-once flags. The getter of IsHit or
    /// IsHitCrash returns the flag and clears it, so a second read before the next trigger callback
    /// returns false. CurrentHitObject and CurrentHitCrashObject keep the last object seen and are
    /// never cleared.
    /// </summary>
    public class ColliderHit : MonoBehaviour {
        bool _isHit;
        public bool IsHit {
            get {
                var result = _isHit;
                _isHit = false;
                return result;
            }
            set {
                _isHit = value;
            }
        }
        public GameObject CurrentHitObject {
            get;
            private set;
        }

        bool _isHitCrash;
        public bool IsHitCrash {
            get {
                var result = _isHitCrash;
                _isHitCrash = false;
                return result;
            }
            set {
                _isHitCrash = value;
            }
        }
        public GameObject CurrentHitCrashObject {
            get;
            private set;
        }

        /// <summary>
        /// Runs every physics step while another collider stays inside, so the flags are set again
        /// for as long as contact lasts. Layer 10 feeds IsHit and layer 13 feeds IsHitCrash; other
        /// layers are ignored.
        /// </summary>
        public void OnTriggerStay(Collider other) {
            GameObject otherObject = other.gameObject;
            int l = otherObject.layer;
            if(l == 10) {
                IsHit = true;
                CurrentHitObject = otherObject;
            }
            if(l == 13) {
                IsHitCrash = true;
                CurrentHitCrashObject = otherObject;
            }
        }

        void Awake() {
            IsHit = false;
            IsHitCrash = false;
        }
    }
}
