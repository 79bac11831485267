/*
 * Shows a click marker that plays a UI sound, grows and then shrinks, and then removes itself.
 */
using UnityEngine;

public class RTSMarker : MonoBehaviour
{

    private const float startScale = 0.2f;
    private const float endScale   = 1.5f;
    /// <summary>
    /// The scale changes by this amount each frame, not each second, so the animation speed follows
    /// the frame rate.
    /// </summary>
    private const float v = 0.1f;

    /// <summary>
    /// Starts as expanding, the first enum value, because fields default to zero.
    /// </summary>
    private MarkerState markerState;
    private float currentScale;

    enum MarkerState { expanding, contracting }

    // Use this for initialization
    void Start()
    {
        currentScale = startScale;
        transform.localScale = new Vector3(startScale, startScale, startScale);

        UISoundManager.instance.Play(UISoundManager.instance.rts);
    }

    // Update is called once per frame
    void Update()
    {
        // Expanding from 0.2 to 1.5 in steps of 0.1 takes about 13 frames; the marker then
        // contracts and destroys its object once the scale drops to 0.2 or below.
        if (markerState.Equals(MarkerState.expanding))
        {
            currentScale += v;

            if (currentScale >= endScale)
            {
                currentScale = endScale;
                markerState = MarkerState.contracting;
            }

            transform.localScale = new Vector3(currentScale, currentScale, currentScale);
        }
        else
        {
            currentScale -= v;
            if (currentScale <= startScale)
            {
                Destroy(gameObject);
            }
            else
            {
                transform.localScale = new Vector3(currentScale, currentScale, currentScale);
            }
        }
    }
}
