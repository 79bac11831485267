using UnityEngine;

public class QuantificationPrimitive : MonoBehaviour {
	// Update is called once per frame
	void Update () {
        GetComponent<Renderer>().material.SetVector("_CenterPos", transform.position);
	}
}
