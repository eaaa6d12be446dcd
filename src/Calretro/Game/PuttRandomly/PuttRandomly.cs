/*
 * Scatters a configured set of prefab footprints at random, non-overlapping spots inside a flat
 * rectangular area centred on this object, and draws both the area and the accepted spots as
 * editor gizmos. Start runs Arrange once and then raises isArrangeDone, which Awake clears, so
 * other code can poll it to learn when placement has finished. Arrange fills the shared arrange
 * list that OnDrawGizmos reads. Each entry keeps its local rectangle for overlap tests and a world
 * position for drawing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Calretro.Game.PuttRandomly
{

    public class PuttRandomly : MonoBehaviour
    {
        public Size size;
        public PrefabPut [] prefabs;

        // Editor
        private static readonly Color COLOR_AREA = new Color(1, 0, 0, 0.25f);
        private static readonly Color COLOR_ARRANGE = new Color(0, 0, 1, 0.35f);
        private static readonly Vector3 OFFSET_POS = new Vector3(0f, 0.25f, 0f);

        public bool isArrangeDone { get; private set; }
        /// <summary>
        /// Accepted placements in the order they were found; each new candidate is tested against
        /// every entry here.
        /// </summary>
        private LinkedList<ArrangePrefabs> arrange = new LinkedList<ArrangePrefabs>();

        public void OnDrawGizmos()
        {
            // Area
            Gizmos.color = COLOR_AREA;
            Gizmos.DrawCube(transform.position + OFFSET_POS, (Vector3)size);
            // Arrange
            Gizmos.color = COLOR_ARRANGE;
            IEnumerator<ArrangePrefabs> enumer = arrange.GetEnumerator();
            while (enumer.MoveNext())
            {
                ArrangePrefabs a = enumer.Current;
                // The rectangle's width and height are drawn along world X and Z, so the box lies
                // flat on the ground.
                Gizmos.DrawCube(a.WorldPosition + OFFSET_POS, new Vector3(a.Location.width, 0f, a.Location.height));
            }
        }
        public void Awake()
        {
            isArrangeDone = false;
        }
        public void Start()
        {
            Arrange();
            isArrangeDone = true;
        }

        public void Arrange()
        {
            PrefabPut pp;
            ArrangePrefabs apBuff;
            Rect rBuff;
            bool isInside;
            IEnumerator<ArrangePrefabs> enumer;
            int count;
            // Prefab types are handled in array order, so earlier entries claim space first and
            // later ones are more likely to be crowded out.
            for(int i = 0, end = prefabs.Length; i < end; ++i)
            {
                pp = prefabs[i];
                count = Utils.RandomRange(pp.amount, pp.amountMax);
                for(int j = 0;j < count; ++j)
                {
                    // Up to 15 tries per instance. If every candidate overlaps an earlier
                    // placement, that instance is silently dropped, so fewer than count may be
                    // placed.
                    for(int k = 0; k < 15; ++k)
                    {
                        rBuff = pp.GenerateRandomLocation(size);
                        isInside = false;
                        enumer = arrange.GetEnumerator();
                        while (enumer.MoveNext())
                        {
                            apBuff = enumer.Current;
                            if (apBuff.Location.Overlaps(rBuff))
                            {
                                isInside = true;
                                break;
                            }
                        }
                        if (!isInside)
                        {
                            arrange.AddLast(new ArrangePrefabs(pp, rBuff, transform.position, size));
                            break;
                        }
                    }
                }
            }
        }
    }
    [System.Serializable]
    public struct Size
    {
        public float width;
        public float length;

        /// <summary>
        /// The area has no height, so the gizmo box drawn from it is flat.
        /// </summary>
        public static explicit operator Vector3(Size s)
        {
            
            return new Vector3(s.width, 0f, s.length);
        }
    }
}
