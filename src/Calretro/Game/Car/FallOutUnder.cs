/*
 * Raises dust under the car's two sides. Each frame a short downward ray from each side point
 * looks for ground on the emit layer, and the StaticEmit name of what it hits selects which of
 * that side's child particle systems to switch on. Side holds one side's emitters by child name
 * and at most one active emitter. OnStop switches both off and disables the component so Update
 * stops.
 */
using UnityEngine;
using System.Collections.Generic;
using Calretro.Game.Enemy;

namespace Calretro.Game.Car {
    public class FallOutUnder : MonoBehaviour {
        static readonly float RAY_SIDE_EMIT_DISTANCE = 10f;

        Side sideLeft;
        Side sideRight;

        public void OnStop() {
            if(sideLeft.Instance) {
                sideLeft.TurnOff();
            }
            if(sideRight.Instance) {
                sideRight.TurnOff();
            }
            this.enabled = false;
        }

        public void Awake() {
            sideLeft = new Side(transform.FindChild("side left"));
            sideRight = new Side(transform.FindChild("side right"));
        }

        public void Update() {
            RaycastHit hit;
            if(sideLeft.Instance) {
                if(Physics.Raycast(sideLeft.Instance.position, Vector3.down, out hit, RAY_SIDE_EMIT_DISTANCE, Layers.MASK_ENVIRONMENT_EMIT)) {
                    // An emitter is switched on only when none is active. While one emits, ground
                    // of another kind does not swap it until the ray misses and TurnOff runs.
                    // Every object on the emit layer needs a StaticEmit.
                    if(sideLeft.CurrentEmitter == null || !sideLeft.CurrentEmitter.enableEmission) {
                        sideLeft.EmissionOn(hit.transform.GetComponent<StaticEmit>().emitName);
                    }
                } else if(sideLeft.CurrentEmitter != null && sideLeft.CurrentEmitter.enableEmission) {
                    sideLeft.TurnOff();
                }
            }

            if(sideRight.Instance) {
                if(Physics.Raycast(sideRight.Instance.position, Vector3.down, out hit, RAY_SIDE_EMIT_DISTANCE, Layers.MASK_ENVIRONMENT_EMIT)) {
                    if(sideRight.CurrentEmitter == null || !sideRight.CurrentEmitter.enableEmission) {
                        sideRight.EmissionOn(hit.transform.GetComponent<StaticEmit>().emitName);
                    }
                } else if(sideRight.CurrentEmitter != null && sideRight.CurrentEmitter.enableEmission) {
                    sideRight.TurnOff();
                }
            }
        }
    }

    class Side {
        public ParticleSystem CurrentEmitter {
            get;
            private set;
        }

        public Transform Instance {
            get;
            private set;
        }

        Dictionary<string, ParticleSystem> elements = new Dictionary<string, ParticleSystem>();

        /// <summary>
        /// Only direct children with a particle system are registered, with emission off. Child
        /// names must be unique, since Dictionary.Add throws on a repeated key.
        /// </summary>
        public Side(Transform side) {
            Instance = side;
            ParticleSystem p = null;
            foreach(Transform child in side) {
                p = child.particleSystem;
                if(p != null) {
                    elements.Add(child.name, p);
                    p.enableEmission = false;
                }
            }
        }

        public void EmissionOn(string name) {
            ParticleSystem cur;
            // An unknown name leaves the current emitter as it was.
            if(!elements.TryGetValue(name, out cur)) {
                return;
            }
            CurrentEmitter = cur;
            CurrentEmitter.enableEmission = true;
        }

        public void TurnOff() {
            if(CurrentEmitter) {
                CurrentEmitter.enableEmission = false;
                CurrentEmitter = null;
            }
        }
    }
}
