using UnityEngine;
using Calretro.Game.Car.Guns;

namespace Calretro.Game
{
    /// <summary>
    /// Base for hittable objects. The three OnHit overloads do nothing unless a subclass overrides
    /// them.
    /// </summary>
    public class UnitBase : MonoBehaviour {

        protected Transform cachedTransform;

        public virtual void OnHit(Bullet.Type type = Bullet.Type.normal)
        {
            
        }

        public virtual void OnHit(Vector3 force, Bullet.Type type = Bullet.Type.normal)
        {
            
        }

        public virtual void OnHit(Vector3 direction, float force, Bullet.Type type)
        {
            
        }
        
        /// <summary>
        /// Caches the transform. Subclasses overriding Awake must call base.Awake, or
        /// cachedTransform stays null.
        /// </summary>
        public virtual void Awake()
        {
            cachedTransform = transform;
        }

    }
}
