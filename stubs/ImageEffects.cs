// Stand-in for Unity's Standard Assets image effects: the components hold their settings; nothing is rendered.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
    public Shader shader;
    Material _material;

    /// <summary>The effect's own material, made from shader on first use.</summary>
    protected Material material
    {
        get
        {
            if (_material == null) _material = new Material(shader);
            return _material;
        }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class ScreenOverlay : MonoBehaviour
    {
    }

    public class VignetteAndChromaticAberration : MonoBehaviour
    {
    }
}
