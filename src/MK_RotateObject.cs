/*
 * Spins its object about its local Y axis by speed degrees every rendered frame, so the spin rate
 * depends on frame rate.
 */
using UnityEngine;

//オブジェクトを回転させる
public class MK_RotateObject : MonoBehaviour {

	public float speed;

	// Update is called once per frame
	void Update () {
		transform.Rotate(new Vector3(0f, speed, 0f));
	}
}
