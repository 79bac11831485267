/*
 * Singleton that exposes inspector-assigned prefabs, effects and sounds for children, RTS markers,
 * hacking and cops through its instance.
 */
using UnityEngine;

public class MiscPropsManager : MonoBehaviour {

    public static MiscPropsManager instance;

    [Header("Children")]
    public CigaretteSmoke smokeEffect;

    [Header("RTS")]
    public RTSMarker rtsPrefab;

    [Header("Hack")]
    public GameObject hackBrain;
    public BrainwashLaser brainWashLaser;
    public AudioClip hackSound;

    [Header("Cop")]
    public AudioClip copHumanitySound;

    void Awake() {
        instance = this;
    }
}
