/*
 * Number keys give the first Teacher found a lesson-plan spell and show the spell's name for three
 * seconds.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class SpellDebug : MonoBehaviour 
{
    public UILabel txtSpell;

    void Update()
    {
        for (int i = 0; i < 10; i++)
        {
            if (Input.GetKeyDown(string.Empty + i))
            {
                SetSpellTo(i);
                break;
            }
        }
    }
    
    /// <summary>
    /// Holding left Shift adds 10, so Shift+3 picks index 13; indexes at or past the spell count
    /// are ignored, and the index follows the order of the spells dictionary's keys.
    /// </summary>
    void SetSpellTo(int index)
    {
        // Go farther into the list
        if (Input.GetKey(KeyCode.LeftShift))
            index += 10;
        
        if (index < LessonPlanSpellManager.instance.spells.Count)
        {
            FindObjectOfType<Teacher>().setSpell(LessonPlanSpellManager.instance.spells.Keys.ToList()[index]);
            StartCoroutine(SetText());
        }
    }

    IEnumerator SetText()
    {
        txtSpell.text = FindObjectOfType<Teacher>().spell.getName();
        txtSpell.gameObject.SetActive(true);
        yield return new WaitForSeconds(3f);
        txtSpell.gameObject.SetActive(false);
    }
}
