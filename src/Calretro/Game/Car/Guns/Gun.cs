using UnityEngine;
using Calretro.Game.Enemy;
using Calretro.Game.Preferences;
using Calretro.Game.UI;

namespace Calretro.Game.Car.Guns {
    /// <summary>
    /// Fires its Bullet prefab at the nearest zombie in range, one ammo a shot. Each shot heats
    /// it; at full heat it stops for coolDown seconds.
    /// </summary>
    public class Gun : MonoBehaviour {
        public enum Type {
            machine, homing
        }

        public Type type = Type.machine;
        public int maxAmmo = 40;
        public Bullet bullet;
        public float range = 12f;
        public float fireRate = 0.2f;
        public float heatPerShot = 0.08f;
        public float coolSpeed = 0.2f;
        public float coolDown = 2f;

        int ammo;
        float heat;
        float nextShot;
        float coolEnd;
        Transform muzzle;

        public void OnCompleteAmmo() {
            ammo = maxAmmo;
            UIMain.instance.SetAmmoCount(ammo);
        }

        public void Awake() {
            muzzle = transform.FindChild("muzzle");
            if(muzzle == null) {
                muzzle = transform;
            }
        }

        /// <summary>
        /// Runs after Car.Start has added the item's extra ammo to maxAmmo.
        /// </summary>
        public void Start() {
            OnCompleteAmmo();
            UIMain.instance.SetOverheatValue(1);
        }

        /// <summary>
        /// The HUD bar takes the cool part left, 1 for a cold gun; the heat sink halves the heat
        /// of a shot.
        /// </summary>
        public void Update() {
            if(Time.time < coolEnd) {
                return;
            }
            if(heat > 0) {
                heat = Mathf.Max(0, heat - coolSpeed * Time.deltaTime);
                UIMain.instance.SetOverheatValue(1 - heat);
            }
            if(ammo <= 0 || Time.time < nextShot) {
                return;
            }
            ZombieEnemy target = NearestZombie();
            if(target == null) {
                return;
            }
            Vector3 from = muzzle.position;
            Vector3 direction = target.transform.position - from;
            direction.y = 0;
            direction.Normalize();
            transform.rotation = Quaternion.LookRotation(direction);
            Bullet shot = Instantiate(bullet, from, Quaternion.identity) as Bullet;
            shot.SetShot(from, direction, target.gameObject, this);

            nextShot = Time.time + fireRate;
            UIMain.instance.SetAmmoCount(--ammo);
            heat += PreferencesManager.instance.isUnlockHeatsink ? heatPerShot * 0.5f : heatPerShot;
            if(heat >= 1) {
                heat = 0;
                coolEnd = Time.time + coolDown;
                UIMain.instance.ResetOverheat(coolDown);
            } else {
                UIMain.instance.SetOverheatValue(1 - heat);
            }
        }

        ZombieEnemy NearestZombie() {
            ZombieEnemy nearest = null;
            float best = range;
            foreach(ZombieEnemy z in FindObjectsOfType<ZombieEnemy>()) {
                Vector3 d = z.transform.position - transform.position;
                d.y = 0;
                if(d.magnitude <= best) {
                    best = d.magnitude;
                    nearest = z;
                }
            }
            return nearest;
        }
    }
}
