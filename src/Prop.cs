/*
 * Registers each Prop in a shared static list from Start until it is destroyed, so other code can
 * enumerate its placement settings.
 */
using System.Collections.Generic;
using UnityEngine;

public class Prop : MonoBehaviour
{

    public static List<Prop> props = new List<Prop>();

    public enum propPlace { ceiling, floor, wall }
    public propPlace place;
    public Vector3   customOffset;
    public bool canRotate = true;

    void Start()
    {
        props.Add(this);
    }

    void OnDestroy()
    {
        props.Remove(this);
    } 

}
