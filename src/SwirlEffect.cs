/*
 * Full-screen swirl image effect: OnRenderImage loads the swirl shader parameters, then copies the
 * source image through the swirl material with Graphics.Blit. The strength settings are static, so
 * every instance shares them. Each instance supplies its own centre and direction vectors, taken
 * from DistortTarget when one is set. A static counter numbers the instances as Init runs.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Displacement/Swirl")]
public class SwirlEffect : ImageEffectBase
{
    public static int NSwirls = 0;
    public static float amount = 1.0f;
    public static float thresh = 10.0f;
    public static float offset = 50.0f;
    public static float lerpAmt = 1.0f;
    public int mySwirlN; 
    public float WorldSpaceUsed;
    public Transform DistortTarget;
    public Vector2 center = new Vector2(0.5f, 0.5f);

    public void Init()
    {
        // Init assigns the shader and raises NSwirls, recording the new count so instances are
        // numbered 1, 2, …; OnDestroy lowers the count again.
        this.shader = Shader.Find("Hidden/Swirl Effect Shader");
        NSwirls += 1;
        mySwirlN = NSwirls;
    }

    public void OnDestroy()
    {
        NSwirls -= 1;
    }
    

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // With a target, the direction passed is the unit vector from this object toward the
        // target; without one, it is transform.forward.
        this.RenderDistortion(this.material, source, destination, offset, center, thresh, amount, lerpAmt, WorldSpaceUsed, DistortTarget == null ? transform.forward : (DistortTarget.position - transform.position).normalized, transform.forward.normalized, GrabPosition());
    }

    Vector3 GrabPosition()
    {
        Vector3  v1;
        if (DistortTarget == null)
        {
            v1 = (transform.forward);
        } 
        else 
        {
            v1 = (transform.position - DistortTarget.position).normalized;
        }

        // Projects the target-to-this direction onto this object's right, up and forward axes,
        // expressing it in local coordinates. With no target, the result is (0, 0, 1).
        Vector3 ans = new Vector3(Vector3.Dot(v1,transform.right), Vector3.Dot(v1,transform.up), Vector3.Dot(v1,transform.forward)).normalized;

        return ans;        
    }

    public void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float offset, Vector2 center, float thresh, float amount, float lerpAmt, float WorldSpaceUsed, Vector3 MeToWorldCenter, Vector3 MyForward, Vector3 ScreenPos)
    {
        if (DistortTarget != null)
        {
            // The target's screen point from Camera.main is divided by the screen size to give
            // 0..1 coordinates: a point at (960, 540) on a 1920x1080 screen gives (0.5, 0.5).
            Vector3 dude = Camera.main.WorldToScreenPoint(DistortTarget.position);
            material.SetVector("_center", new Vector2(dude.x/Screen.width, dude.y/Screen.height));
        }
        else
        {
            material.SetVector("_center", new Vector2(center.x, center.y));
        }

        // The four scalars are packed into one vector in the order amount, thresh, offset,
        // lerpAmt.
        material.SetVector("_AmtThreshOffsetLerp", new Vector4(amount, thresh, offset, lerpAmt));
        material.SetFloat("_UseWorld", WorldSpaceUsed);
        material.SetVector("_MeToWorldCenter", MeToWorldCenter);
        material.SetVector("_MyForward", MyForward);
        material.SetVector("_ForwardToWorld", ScreenPos);
        Graphics.Blit(source, destination, material);
    }

}
