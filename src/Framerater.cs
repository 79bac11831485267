using UnityEngine;

public class Framerater : MonoBehaviour {
    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
        float fps = 1.0f / Time.smoothDeltaTime;
        if (fps < 1) {
            Debug.LogError(fps);
        }
    }
}
