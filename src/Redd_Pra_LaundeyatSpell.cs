/*
 * Creates one effect instance from the props manager on first access, parents it to the teacher
 * and starts it on request. Destroying this component also destroys that effect. ForceEnd is
 * empty, so force-end and snowball events leave the effect running.
 */
using UnityEngine;

public class Redd_Pra_LaundeyatSpell : SpellAnimation
{
    public CollegePrepEffect _effect;
    public CollegePrepEffect effect
    {
        get
        {
            if (_effect == null)
            {
                Debug.Log("created effect");
                _effect = GameObject.Instantiate(SpellPropsManager.instance.collegePrepEffect);
                _effect.spell = this;
                // MyTeacher is only set in the base Start, so this access needs Start to have run.
                _effect.transform.parent = MyTeacher.transform;
            }
            return _effect;
        }
    }

    public void ReddPraLaundeyat_StartEffect()
    {
        Debug.Log("about to start effect");
        effect.StartEffect();
        Debug.Log("effect started");
    }

    protected override void ForceEnd(SchoolEvent e)
    {
    }

    public void OnDestroy()
    {
        if (_effect != null)
            Destroy(_effect.gameObject);
    }
}
