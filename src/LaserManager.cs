/*
 * Builds a laser beam object for a teacher firing at a child. It finds the laser type whose
 * dictionary entry matches the teacher's laser, picks the prefab whose LaserBeam reports that
 * type, falling back to the DEBUG prefab, then instantiates it and hands it the child and teacher.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Lasers;
using LaserUI;

public class LaserManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other code reaches.
    /// </summary>
    public static LaserManager instance;

    public Dictionary<LaserType, Laser> laserDict = new Dictionary<LaserType, Laser>() {
        {LaserType.antiTeasing, new AntiTeasingLaser() },
        {LaserType.cheating, new CheatingLaser() },
        {LaserType.negatory, new NegatoryLaser() },
        {LaserType.pineapple, new PineappleLaser() },
        {LaserType.defriender, new DeFrienderLaser() }
    };

    public List<GameObject> laserPrefabs = new List<GameObject>();
    public AudioClip laserSound;

    void Awake() {
        instance = this;
    }

    public LaserBeam BuildLaserBeam(Child child, Teacher teacher) {
        if (child == null) {
            Debug.LogError("child is null");
        }
        // Reverse lookup by value using Equals on the Laser object; First throws
        // InvalidOperationException when the teacher's laser matches no entry.
        LaserType whichLaser = laserDict.Where(s => s.Value.Equals(teacher.laser))
                                        .First()
                                        .Key;

        GameObject prefab = laserPrefabs.FirstOrDefault(s => s.GetComponent<LaserBeam>().GetLaserType().Equals(whichLaser));
        if (prefab == null) {
            prefab = laserPrefabs.FirstOrDefault(s => s.GetComponent<LaserBeam>().GetLaserType().Equals(LaserType.DEBUG));
        }


        LaserBeam laserbeam = Instantiate(prefab).GetComponent<LaserBeam>();
        laserbeam.Set(child, teacher);

        return laserbeam;

    }
}
