/*
 * Finds the scene's components that implement an interface, such as the sound producers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class InterfaceHelper
{
    /// <summary>
    /// With includeInactive, the inactive objects under the active roots are searched too.
    /// </summary>
    public static List<T> FindObjects<T>(bool includeInactive)
    {
        IEnumerable<MonoBehaviour> behaviours = includeInactive
            ? Object.FindObjectsOfType<Transform>().Select(t => t.root).Distinct().SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(true))
            : Object.FindObjectsOfType<MonoBehaviour>();
        return behaviours.OfType<T>().ToList();
    }
}
