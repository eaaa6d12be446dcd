using UnityEngine;

namespace Calretro.Game.PuttRandomly
{
    /// <summary>
    /// One kind of prop for PuttRandomly: the prefab, the footprint it covers and how many copies
    /// to place.
    /// </summary>
    [System.Serializable]
    public class PrefabPut
    {
        public GameObject prefab;
        public Size footprint;
        public int amount = 1;
        public int amountMax = 1;

        /// <summary>
        /// The footprint at a random spot inside the area, in the area's own coordinates: x over
        /// 0..width and y over 0..length.
        /// </summary>
        public Rect GenerateRandomLocation(Size area)
        {
            float x = Utils.RandomRange(0f, Mathf.Max(0f, area.width - footprint.width));
            float y = Utils.RandomRange(0f, Mathf.Max(0f, area.length - footprint.length));
            return new Rect(x, y, footprint.width, footprint.length);
        }
    }

    /// <summary>
    /// A placed copy: the rect it covers in the area and its world position, where it is made.
    /// </summary>
    public class ArrangePrefabs
    {
        public Rect Location { get; private set; }
        public Vector3 WorldPosition { get; private set; }

        /// <summary>
        /// The area is centred on position, so the rect's centre is moved back by half the area.
        /// </summary>
        public ArrangePrefabs(PrefabPut put, Rect location, Vector3 position, Size area)
        {
            Location = location;
            WorldPosition = position + new Vector3(location.center.x - area.width * 0.5f, 0f, location.center.y - area.length * 0.5f);
            Object.Instantiate(put.prefab, WorldPosition, Quaternion.identity);
        }
    }
}
