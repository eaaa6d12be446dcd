using UnityEngine;
using Calretro.Game.Car.DeployZombie;
using Calretro.Game.UI;

namespace Calretro.Game.Enemy {
    /// <summary>
    /// A zombie: a bullet or the living car kills it. Its death counts a hit and frees its slot in
    /// the DeplayZombie that put it.
    /// </summary>
    public class ZombieEnemy : UnitBase {
        public GameObject whoCallToLive;

        bool dead;

        public override void OnHit(Vector3 direction, float force, Calretro.Game.Car.Guns.Bullet.Type type) {
            Die();
        }

        public void OnTriggerEnter(Collider other) {
            Calretro.Game.Car.Car car = Calretro.Game.Car.Car.instance;
            if(car != null && !car.IsDie && other.transform.IsChildOf(car.transform)) {
                car.OnZombieHit();
                Die();
            }
        }

        void Die() {
            if(dead) {
                return;
            }
            dead = true;
            UIMain.instance.OnHitCount(1);
            if(whoCallToLive != null) {
                whoCallToLive.GetComponent<DeplayZombie>().OnZombieHasDeath(this);
            }
            Destroy(gameObject);
        }
    }
}
