/*
 * Switches scene materials, skybox, ambient light and a night-light group between day and night in
 * response to the time manager's sunrise and sunset events. Day colors come from the inspector.
 * Night colors are derived once, on the first sunset, by darkening each day color. Materials and
 * dayColors are matched by index, so both arrays need the same length.
 */
using UnityEngine;
using Scenario;

public class LightmapManager : MonoBehaviour
{
    const float sunFactor = .4f;
    public Material[] materials;
    public Color[] dayColors;
    Color[] nightColors;
    public GameObject nightLights;
    Color schoolColorNight = new Color(.541f, .471f, .392f);
    Color ambientNight = new Color(.592f, .71f, .827f);

    string directoryName
    {
        get
        {
            return ScenarioManager.currentScenario.lightmapDirectory;
        }
    }

    void Start() {
        TimeManager.instance.Sunset += Sunset;
        TimeManager.instance.Sunrise += Sunrise;
    }

    void SetNightColors()
    {
        nightColors = new Color[dayColors.Length];
        for(int i = 0; i < dayColors.Length; i++)
        {
            // A material named school_color takes a fixed night color instead of a darkened one.
            if(materials[i].name == "school_color")
            {
                nightColors[i] = schoolColorNight;
            }
            else
            {
                // Each channel drops by sunFactor, so a day color of (0.8, 0.6, 0.5) becomes (0.4,
                // 0.2, 0.1); alpha takes the constructor default of 1.
                nightColors[i] = new Color(dayColors[i].r - sunFactor, dayColors[i].g - sunFactor, dayColors[i].b - sunFactor);
            }
        }
    }

    void Sunrise()
    {
        for(int i = 0; i < materials.Length; i++)
        {
            materials[i].color = dayColors[i];
        }

        RenderSettings.skybox = (Material)Resources.Load("lightmaps/day");
        RenderSettings.ambientIntensity = 1;
        RenderSettings.ambientLight = Color.white;
        nightLights.gameObject.SetActive(false);
    }


    void Sunset()
    {
        // Night colors are built lazily, so later changes to dayColors are not picked up once they
        // exist.
        if(nightColors == null || nightColors.Length == 0)
        {
            SetNightColors();
        }
        for(int i = 0; i < materials.Length; i++)
        {
            materials[i].color = nightColors[i];
        }
        UISoundManager.instance.Play(UISoundManager.instance.sunset);
        RenderSettings.skybox = (Material)Resources.Load("lightmaps/night");
        RenderSettings.ambientIntensity = .687f;
        RenderSettings.ambientLight = ambientNight;
        nightLights.gameObject.SetActive(true);
    }
}
