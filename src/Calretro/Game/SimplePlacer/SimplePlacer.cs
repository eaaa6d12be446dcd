/*
 * Spawns each prefab in pref at a different one of this object's child transforms, picked at
 * random, with a yaw chosen by RandomRotation. Awake gathers the children into unitPoints, and
 * Start uses up one point per prefab, so there must be at least as many children as prefabs.
 * isArrangeDone turns true once all prefabs are spawned.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Calretro.Game.SimplePlacer
{
    /// <summary>
    /// Pairs a spawned instance with the child point it was placed at.
    /// </summary>
    internal class LocationUnit
    {
        public LocationUnit(GameObject g, Transform l)
        {
            Unit = g;
            Position = l;
        }
        public GameObject Unit { get; private set; }
        public Transform Position { get; private set; }
    }
    public class SimplePlacer : MonoBehaviour
    {
        public GameObject [] pref;

		public float firstRotation;
		public bool randomRotation;
		public bool randomNinetyDegree;

		/// <summary>
		/// Yaw in degrees. With randomRotation off it is firstRotation alone. In ninety-degree mode
		/// it is firstRotation plus 90 times Utils.RandomRange(0, 4). Otherwise it is a uniform
		/// angle between -180 and 180 that ignores firstRotation.
		/// </summary>
		private float RandomRotation
        {
			get {
				float r = firstRotation;
				if (randomRotation) {
					if (randomNinetyDegree) {
						r += 90.0f * Utils.RandomRange (0, 4);
					} else {
						r = Mathf.Lerp (-180.0f, +180.0f, Utils.RandomRange (0.0f, 1.0f));
					}
				}
				return r;
			}
		}


        // Editor
        private static readonly Color POINT_COLOR = new Color(1f, 0f, 1f, 0.55f);
        private static readonly float POINT_RADIUS = 0.5f;

        public bool isArrangeDone
        {
            get; private set;
        }

        private LinkedList<Transform> unitPoints = new LinkedList<Transform>();
        private LinkedList<LocationUnit> units = new LinkedList<LocationUnit>();


        public void OnDrawGizmos()
        {
            Gizmos.color = POINT_COLOR;
            for(int i = 0, c = transform.childCount;i < c; ++i)
            {
                Gizmos.DrawSphere(transform.GetChild(i).position, POINT_RADIUS);
            }
        }
        public void Awake()
        {
            isArrangeDone = false;

            // Iterating a Transform yields its direct children only, so only those become spawn
            // points.
            foreach (Transform t in transform)
            {
                unitPoints.AddLast(t);
            }
        }
        public void Start()
        {
            for(int i = 0; i < pref.Length; ++i)
            {
                units.AddLast(RandomUnit(pref[i]));
            }
            isArrangeDone = true;
        }
        /// <summary>
        /// Walks the list to index i and removes that point, so no two prefabs share a point; if i
        /// is past the end, the last point is taken.
        /// </summary>
        private Transform GetUnitPoint(int i)
        {
            int count = 0;
            Transform temp = null;
            foreach (Transform trans in unitPoints)
            {
                temp = trans;
                if (i == count)
                    break;
                count++;
            }
            unitPoints.Remove(temp);
            return temp;
        }

        private LocationUnit RandomUnit(GameObject p)
        {
            Transform t = GetUnitPoint(Utils.RandomRange(0, unitPoints.Count - 1));
            // The rotation turns only about the world up axis.
            return new LocationUnit(Instantiate(p, t.position, Quaternion.AngleAxis(RandomRotation, Vector3.up)) as GameObject, t);
        }
    }
}
