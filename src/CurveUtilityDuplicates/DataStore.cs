using UnityEngine;

namespace CurveUtilityDuplicates
{
    /// <summary>
    /// One keyed value of an animated curve setting: its name, and the value as a bool, a number,
    /// an index or a vector, whichever the setting uses.
    /// </summary>
    [System.Serializable]
    public class DataStore
    {
        public string str;
        public bool b;
        public float n;
        public int i;
        public Vector3 v3;
    }
}
