/*
 * Turns on the static Fruitbol debug flag at start and, when instantStart is set, calls the
 * Fruitbol manager's debug method after two end-of-frame waits.
 */
using UnityEngine;
using System.Collections;
using Fruitbol;

public class FruitbolDebug : MonoBehaviour 
{
    public static bool fruitbolDebug = false;
    public bool instantStart;
    void Start()
    {
        if (instantStart)
            StartCoroutine(ShowPanel());
        fruitbolDebug = true;
    }

    IEnumerator ShowPanel()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        FruitbolManager.instance.DebugFruitbol();
    }
}
