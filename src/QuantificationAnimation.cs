/*
 * Spawns a random mix of primitive prefabs around this object, grows each one to size and bobs it
 * up and down on a sine wave, later tweens their emissive property, and destroys them all when the
 * spell ends. fadeInPrimitives has to run first, because the glow step and ForceEnd work only on
 * the list it fills. Each primitive gets one endless floating coroutine, so ForceEnd stops every
 * coroutine on this component before destroying the objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

public class QuantificationAnimation : SpellAnimation {
    [Header("Primitives")]
    public GameObject[] primitivePrefabs;
    public int primitiveCount;

    public float primitiveSize;
    public float primitiveRotationSpeed;
    public float primitiveOrbitSpeed;
    public float primitiveFloatSpeed;
    public float primitiveFloatHeight;
    public float primitiveScaleTime;
    public float primitiveStartHeight;
    public float primitiveStartRadius;
    public float primitiveStartHeightSpan;

    public GoSpline[] orbitSplines;
    
    /// <summary>
    /// Filled by fadeInPrimitives and emptied only by ForceEnd, so calling fadeInPrimitives twice
    /// without an end in between spawns and floats a second batch in the same list.
    /// </summary>
    List<GameObject> primitives = new List<GameObject>();

    public void fadeInPrimitives() {
        primitiveCount.Times(_ => {
            primitives.Add(Instantiate(
                primitivePrefabs[Random.Range(0, primitivePrefabs.Length)]
            ));
        });

        
        foreach (var p in primitives) {
            p.transform.localScale = Vector3.one * 0.05f;
            // sharedMaterial is the material asset shared by every renderer that uses it, so
            // zeroing _Emissive here resets it for all of those renderers, not just this
            // primitive.
            p.GetComponent<Renderer>().sharedMaterial.SetFloat("_Emissive", 0);

            var start = Random.insideUnitCircle;
            // The primitive lands somewhere in a disc of radius primitiveStartRadius,
            // primitiveStartHeight above this object, with vertical jitter of plus or minus half
            // the span; for example, height 1 and span 0.4 put it between 0.8 and 1.2 up.
            p.transform.position = transform.position + Vector3.up*primitiveStartHeight + new Vector3(start.x, 0, start.y)*primitiveStartRadius + Vector3.up*Random.Range(-0.5f, 0.5f)*primitiveStartHeightSpan;

            // The coroutine loops forever, so only StopAllCoroutines in ForceEnd ends it.
            StartCoroutine("floatPrimitive", p);
        }
    }

    IEnumerator floatPrimitive(GameObject p)  {
        var startPosition = p.transform.position;
        TweenScale.Begin(p, primitiveScaleTime, Vector3.one * primitiveSize);

        // The random phase keeps primitives from bobbing in step. realtimeSinceStartup ignores
        // Time.timeScale, and the sine keeps each one within primitiveFloatHeight above or below
        // its start.
        var phase = Random.Range(0, Mathf.PI*2);
        while (true) {
            p.transform.position = startPosition + Vector3.up * Mathf.Sin(phase+Time.realtimeSinceStartup*primitiveFloatSpeed) * primitiveFloatHeight;
            yield return null;
        }
    }

    public void primitivesGlowAndOrbit() {
        foreach (var prim in primitives) {
            // Starts a tween of the _Emissive value, which fadeInPrimitives set to 0.
            MaterialPropertyTweener.Begin(prim, 0.5f, 0.7f, "_Emissive");
        }
    }

    IEnumerator orbit(GameObject prim, GoSpline spline) {
        yield return null;
    }

    Vector3[] pointsOnCircle(Vector3 center, Vector3 normal, float radius, int numberOfPoints) {
        Vector3[] points = new Vector3[numberOfPoints];
        
        return points;
    }

    public void energyRings() {

    }

    public void nova() {
        end();
    }

    void end() {
        // ForceEnd here ignores its event argument, so a default event is enough.
        ForceEnd(default(SchoolEvent));
    }

    protected override void ForceEnd(SchoolEvent e) {
        StopAllCoroutines();
        
        // The objects are destroyed first and the list is cleared after, so nothing keeps
        // references to destroyed primitives.
        primitives.ForEach(p => Destroy(p));
        primitives.Clear();
    }
}
