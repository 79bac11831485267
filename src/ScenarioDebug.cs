/*
 * Number keys jump to a scenario, but only when running in the Windows editor. After a successful
 * jump the fresh level is saved, the splash buttons are refreshed and the scenario name is shown
 * for three seconds.
 */
using System.Collections;
using UnityEngine;
using Scenario;

public class ScenarioDebug : MonoBehaviour 
{
    public UILabel txtAdvance;

    void Start()
    {
        Time.timeScale = 1;
    }

    void Update()
    {
        // Jumps to a scenario index.
        for (int i = 0; i < 10; i++)
        {
            // Keys 0 and 1 both map to index 0, and key n otherwise maps to n - 1; only the first
            // pressed digit in a frame counts.
            if(Input.GetKeyDown(string.Empty + i))
            {
                if(i != 0)
                {
                    AdvanceScenario(i-1);
                }
                else
                {
                    AdvanceScenario(i);
                }
                break;
            }
        }
    }

    void AdvanceScenario(int index)
    {
        if (Application.platform != RuntimePlatform.WindowsEditor) return;
        bool status = ScenarioManager.DebugIndex(index);
        if (status)
        {
            Loader.SaveFreshLevel();
            SplashManager.instance.SetButtons();
            StartCoroutine(SetText());
        }
    }

    IEnumerator SetText()
    {
        txtAdvance.text = ScenarioManager.currentScenario.getName();
        txtAdvance.gameObject.SetActive(true);
        yield return new WaitForSeconds(3f);
        txtAdvance.gameObject.SetActive(false);
    }
}
