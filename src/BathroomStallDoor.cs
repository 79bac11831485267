/*
 * A stall door that closes when any agent enters its trigger and then ignores further entries for
 * five seconds; exits keep the base delayed-close behaviour.
 */
using UnityEngine;
using System.Collections;

public class BathroomStallDoor : DoorAnimator 
{
    bool doCheck = true;
    protected override void OnTriggerEnter(Collider col)
    {
        if (doCheck)
        {
            DoorThing(col);
            StartCoroutine(WaitCheck());
        }
    }

    void DoorThing(Collider col)
    {
        SchoolAgent agent = col.gameObject.GetComponent<SchoolAgent>();
        if (agent != null)
        {
            Close();
        }
    }

    IEnumerator WaitCheck()
    {
        doCheck = false;
        yield return new WaitForSeconds(5f);
        doCheck = true;
    }
}
