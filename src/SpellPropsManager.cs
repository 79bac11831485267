/*
 * Holds each spell's effect objects and materials, reached through the static instance; the level
 * builder fills any fields still empty, and each component it creates for them becomes a template
 * to instantiate, not part of the scene.
 */
using UnityEngine;

public class SpellPropsManager : MonoBehaviour
{
    public static SpellPropsManager instance;

    [Header("Aquilizer")]
    public CurveFollower legionHelmet;
    public ParticleSystem magicEffectTrail;
    public SPQR spqr;

    [Header("Iambic Synecdoche")]
    public CurveObject sonnetCurve;
    public TextMesh sonnetLetter;
    public ParticleSystem iambicParticles;

    [Header("CoValence")]
    public AtomExplosion atomExplosion;

    [Header("Invisible Hand")]
    public InvisibleHandEffect invisibleHandEffectPrefab;
    public GameObject invisibleHand;
    public Transform sparks;

    [Header("Redd Pra Laundeyat")]
    public CollegePrepEffect collegePrepEffect;
    public IndependantBounceEffect gradCap;

    [Header("Televiser")]
    public Material[] televiserConways;

    [Header("Trigonomancy")]
    public SelfTimedEffect trigSmoke;

    void Awake()
    {
        // The last manager to wake becomes the shared instance; code reading it before any Awake
        // gets null.
        instance = this;
    }
}
