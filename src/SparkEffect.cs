/*
 * Spins each of three glow objects around its local Z axis at its own rate and pulses its uniform
 * scale around a base size. Separately, it toggles a light on and off after random intervals.
 */
using UnityEngine;
using System.Collections;

public class SparkEffect : MonoBehaviour {

	public GameObject glowOne;
	public GameObject glowTwo;
	public GameObject glowThree;

    public Light magicLight;

    public ParticleSystem particles;
    public float rotationSpeed1;
	public float rotationSpeed2;
	public float rotationSpeed3;

	public float scaleAmount1;
	public float scaleAmount2;
	public float scaleAmount3;

	public float scaleSpeed1;
	public float scaleSpeed2;
	public float scaleSpeed3;

	public float scaleStart1;
	public float scaleStart2;
	public float scaleStart3;

	public float flickerTimeMin;
	public float flickerTimeMax;
	private float flickerTimer = 0.0f;
    /// <summary>
    /// The first toggle comes after one second. Later intervals are drawn from flickerTimeMin to
    /// flickerTimeMax.
    /// </summary>
    private float nextFlicker = 1f;

    void Update () {

        // Rotation is scaled by deltaTime and so follows Time.timeScale. The scale pulse below
        // uses real time and keeps running when the game is paused.
        glowOne.transform.localEulerAngles = glowOne.transform.localEulerAngles + new Vector3(0, 0, rotationSpeed1) * Time.deltaTime;
        glowTwo.transform.localEulerAngles = glowTwo.transform.localEulerAngles + new Vector3(0, 0, rotationSpeed2) * Time.deltaTime;
        glowThree.transform.localEulerAngles = glowThree.transform.localEulerAngles + new Vector3(0, 0, rotationSpeed3) * Time.deltaTime;

		// Scale swings between start minus amount and start plus amount; for example, start 1 and
		// amount 0.2 give 0.8 to 1.2.
		glowOne.transform.localScale = Vector3.one*scaleStart1 + Mathf.Sin(Time.realtimeSinceStartup*scaleSpeed1) * Vector3.one*scaleAmount1;
		glowTwo.transform.localScale = Vector3.one*scaleStart2 + Mathf.Sin(Time.realtimeSinceStartup*scaleSpeed2) * Vector3.one*scaleAmount2;
		glowThree.transform.localScale = Vector3.one*scaleStart3 + Mathf.Sin(Time.realtimeSinceStartup*scaleSpeed3) * Vector3.one*scaleAmount3;
		
		flickerTimer += Time.deltaTime;
		// A new interval is drawn after each toggle, so on and off periods differ.
		if(flickerTimer>nextFlicker){
			nextFlicker = Random.Range(flickerTimeMin, flickerTimeMax);
			magicLight.enabled = !magicLight.enabled;
			flickerTimer = 0;
		}
	}

    IEnumerator doSpell()
    {
        yield return null;

    }
}
