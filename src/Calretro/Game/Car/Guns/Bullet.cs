/*
 * Moves a shot by hand each physics step along a flat direction set by SetShot, which must be
 * called before the first step. Two parallel rays at either side of the path stand in for the
 * shot's width. A hit close enough ends the shot with an impact effect, and layer 8 objects also
 * receive OnHit. Shots run out after live seconds, and shots from any gun type but machine steer
 * toward their target unit.
 */
using UnityEngine;
using Calretro.Game.Enemy;

namespace Calretro.Game.Car.Guns {
    public class Bullet : MonoBehaviour {
        static readonly float HIT_LIVE_TIME = 2;
        
        static readonly Quaternion RAY_LEFT = Quaternion.Euler(0, 90, 0);
        static readonly Quaternion RAY_RIGHT = Quaternion.Euler(0, -90, 0);

        public GameObject showHitZombie, showHitUnit, showHitVoid;

        public float speed = 20;
        public float live = 2.5f;
        public float radius = 63 * 0.001f;

        public Type type;

        Vector3 direction;
        float time;
        RaycastHit hitInfo;
        GameObject targetUnit;
        Gun gun;

        public void FixedUpdate() {
            if(Time.time > time) {
                if(showHitVoid) {
                    GameObject pshTemp = Instantiate(showHitVoid, transform.position, Quaternion.identity) as GameObject;
                    if(pshTemp) {
                        Destroy(pshTemp, HIT_LIVE_TIME);
                    }
                }
                Destroy(gameObject);
                return;
            }
            Vector3 pos = transform.position; pos.y = 0.85f;
            Vector3 moveV = direction * (speed * Time.deltaTime);
            // Turning the direction a quarter turn each way about the vertical axis gives the side
            // offsets. For direction (0, 0, 1) and radius 0.063, the ray origins sit at x ±0.063,
            // at the fixed height 0.85.
            Vector3 lineRayL = RAY_LEFT * direction;
            lineRayL.Normalize();
            Vector3 originLeft = lineRayL * radius;
            Vector3 lineRayR = RAY_RIGHT * direction;
            lineRayR.Normalize();
            Vector3 originRight = lineRayR * radius;
            originLeft += pos; originRight += pos;
            if(Physics.Raycast(originLeft, direction, out hitInfo, 99999f, Layers.MASK_ENEMY | Layers.MASK_ENVIRONMENT_CRASH | Layers.MASK_ENVIRONMENT_STATIC) ||
                Physics.Raycast(originRight, direction, out hitInfo, 99999f, Layers.MASK_ENEMY | Layers.MASK_ENVIRONMENT_CRASH | Layers.MASK_ENVIRONMENT_STATIC)) {
                Vector3 p = hitInfo.point;
                p.y = 0; pos.y = 0;
                // Only hits within 1.4 step lengths on the ground plane count, so a hit further
                // ahead waits for later steps. At speed 20 and a 0.02 s step the move is 0.4 and
                // the limit 0.56.
                float len = moveV.magnitude * 1.4f;
                float len2 = (p - pos).magnitude;
                if(len2 < len) {
                    if(hitInfo.collider.gameObject.layer == 8) {
                        if(showHitZombie) {
                            GameObject pshTemp = Instantiate(showHitZombie, hitInfo.point, Quaternion.identity) as GameObject;
                            if(pshTemp) {
                                Destroy(pshTemp, HIT_LIVE_TIME);
                            }
                        }
                        hitInfo.transform.GetComponent<UnitBase>().OnHit(direction, 0.5f, type);
                    } else {
                        if(showHitUnit) {
                            GameObject pshTemp = Instantiate(showHitUnit, hitInfo.point, Quaternion.identity) as GameObject;
                            if(pshTemp) {
                                Destroy(pshTemp, HIT_LIVE_TIME);
                            }
                        }
                    }

                    Destroy(gameObject);
                    return;
                }
            }

            transform.Translate(moveV);
            if(gun.type != Gun.Type.machine) {
                if(targetUnit != null) {
                    direction = targetUnit.transform.position - transform.position; direction.y = 0;
                    direction = direction.normalized;
                }
            }
        }

        /// <summary>
        /// Sets the expiry deadline, then turns the sprite child so that its back axis points along
        /// d.
        /// </summary>
        public void SetShot(Vector3 p, Vector3 d, GameObject tu, Gun g) {
            targetUnit = tu;
            gun = g;
            transform.position = p;
            direction = d;
            time = Time.time + live;
            transform.FindChild("sprite").localRotation = Quaternion.FromToRotation(Vector3.back, d);
        }

        public enum Type {
            normal, explo, fire
        }

    }
}
