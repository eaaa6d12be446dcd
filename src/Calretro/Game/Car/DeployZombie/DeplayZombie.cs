/*
 * Keeps up to maxZombiesPut zombies alive around this object. Start waits until every PuttRandomly
 * and SimplePlacer in the scene reports its arrangement done, fills the quota at once, then tops
 * it up every 0.25 s. Each spawn point is a random spot in a ring around the object, dropped when
 * a ray from above finds a blocking area there. OnZombieHasDeath frees a slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Calretro.Game.Enemy;
using Calretro.Game.PuttRandomly;
using Calretro.Game.SimplePlacer;

namespace Calretro.Game.Car.DeployZombie {
    public class DeplayZombie : MonoBehaviour {
        static readonly float RADIUS_ZONE = 1.3f;
        static readonly float DEPLOY_TIME = 0.25f;

        public ZombieEnemy[] zombies;
        public float discardRay = 5;
        public int maxZombiesPut = 10;

        LinkedList<ZombieEnemy> zombiesPut = new LinkedList<ZombieEnemy>();

        ZombieEnemy RandomZombie {
            get {
                return zombies[Utils.RandomRange(0, zombies.Length - 1)];
            }
        }

        /// <summary>
        /// Picks a random angle about the vertical axis and a distance between discardRay and 1.3
        /// times it (5 to 6.5 with the default), on the y = 0 plane. A downward ray from height 100
        /// that meets a no-zombie, crash or static layer rejects the spot. The rejection is
        /// signalled by a vector of -9999, which PutNewZombie catches with its y &lt;= -9900 test.
        /// </summary>
        Vector3 PositionZombie {
            get {
                Quaternion angle = Quaternion.AngleAxis(Utils.RandomRange(-360, 360), Vector3.up);
                Vector3 basePosition = transform.position;
                basePosition.y = 0;
                Vector3 outP = angle * (Vector3.forward * Utils.RandomRange(discardRay, discardRay * RADIUS_ZONE)) + basePosition;
                if(Physics.Raycast(new Vector3(outP.x, 100f, outP.z), Vector3.down, 4000f, Layers.MASK_NO_ZOMBIE_AREA | Layers.MASK_ENVIRONMENT_CRASH | Layers.MASK_ENVIRONMENT_STATIC)) {
                    return Vector3.one * -9999f;
                }
                return outP;
            }
        }

        // -------------------

        public void OnDrawGizmos() {
            Gizmos.color = Color.cyan;            
            Gizmos.DrawWireSphere(transform.position, discardRay);

            Color c = Gizmos.color;
            c.a = 0.4f;
            Gizmos.color = c;
            Gizmos.DrawWireSphere(transform.position, discardRay * RADIUS_ZONE);
        }

        public void OnZombieHasDeath(ZombieEnemy enemy) {
            if(enemy != null) {
                zombiesPut.Remove(enemy);
            }
        }

        public IEnumerator Start() {
            yield return new WaitForSeconds(1f);//оставить так, нужно обождать, пока не будут созданы все остальные обьекты в сцене, wait for comlite all unity func 'Start'

            PuttRandomly.PuttRandomly[] allPutts = FindObjectsOfType<PuttRandomly.PuttRandomly>();
            SimplePlacer.SimplePlacer[] allSimple = FindObjectsOfType<SimplePlacer.SimplePlacer>();
            bool waitMore;
            // The placer lists are taken once before the loop, and each pass waits 2 s even after
            // all report done, so spawning starts at least 3 s after Start.
            do {
                waitMore = false;
                for(int i = 0; i < allPutts.Length; i++) {
                    if(!allPutts[i].isArrangeDone) {
                        waitMore = true;
                        break;
                    }
                }
                if(!waitMore) {
                    for(int i = 0; i < allSimple.Length; i++) {
                        if(!allSimple[i].isArrangeDone) {
                            waitMore = true;
                            break;
                        }
                    }
                }
                yield return new WaitForSeconds(2f);
            } while(waitMore);

            // Rejected spots aren't retried here, so the quota may fill only later through
            // DeployZombies.
            for(int i = 0; i < maxZombiesPut; i++) {
                PutNewZombie();
            }
            StartCoroutine(DeployZombies());
        }

        IEnumerator DeployZombies() {
            while(gameObject != null) {
                PutNewZombie();
                yield return new WaitForSeconds(DEPLOY_TIME);
            }
        }

        void PutNewZombie() {
            if(zombiesPut.Count >= maxZombiesPut) {
                return;
            }
            Vector3 po = PositionZombie;
            if(po.y <= -9900f) {
                return;
            }
            ZombieEnemy newZombie = Instantiate(RandomZombie, po, Quaternion.identity) as ZombieEnemy;
            newZombie.whoCallToLive = gameObject;
            zombiesPut.AddLast(newZombie);
        }

    }
}
