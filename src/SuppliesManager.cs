/*
 * In Awake, creates one instance of each Supply subclass by reflection and indexes it by the
 * supply type it reports. SupplyExists then tells whether a type has an implementation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SuppliesManager : MonoBehaviour
{
    public static SuppliesManager instance;
    public UIAtlas atlas;

    public Dictionary<Supplies.SupplyType, Supplies.Supply> supplies = new Dictionary<Supplies.SupplyType, Supplies.Supply>();

    private void Awake()
    {
        instance = this;

        foreach (var supplyType in Util.GetSubclasses<Supplies.Supply>())
        {
            // Activator needs a public parameterless constructor; two subclasses reporting one
            // type make Add throw.
            Supplies.Supply s = (Supplies.Supply)Activator.CreateInstance(supplyType);
            supplies.Add(s.GetSupplyType(), s);
        }
    }

    public bool SupplyExists(Supplies.SupplyType supplyType)
    {
        return supplies.ContainsKey(supplyType);
    }
}
