/*
 * Holds empty Start and Update hooks and a nested value type that bundles a color with district,
 * school and flavor strings.
 */
using UnityEngine;

public class MapFlavorManager : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    internal struct MapFlavor
    {
        internal Color color;
        internal string district;
        internal string school;
        internal string flavor;

        internal MapFlavor(Color color, string district, string school, string flavor)
        {
            this.color = color;
            this.district = district;
            this.school = school;
            this.flavor = flavor;
        }
    }
}
