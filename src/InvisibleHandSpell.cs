/*
 * A spell animation that creates its InvisibleHandEffect on first use, links the effect back to
 * itself and starts it from the start hook. Destroying the spell also destroys the effect, while a
 * forced end does nothing.
 */
using UnityEngine;

public class InvisibleHandSpell : SpellAnimation
{
    private InvisibleHandEffect _effect;

    public InvisibleHandEffect effect
    {
        get
        {
            if (_effect == null)
            {
                _effect = Instantiate(SpellPropsManager.instance.invisibleHandEffectPrefab);
                _effect.spell = this;
                Debug.Log("invisible hand setup");
            }
            return _effect;
        }
    }

    public void InvisibleHand_StartEffect()
    {
        effect.StartEffect();
    }

	protected override void ForceEnd(SchoolEvent e){

	}

    public void OnDestroy()
    {
        // Uses the backing field, so an effect is never created just to destroy it.
        if(_effect != null)
        {
            Destroy(_effect.gameObject);
        }
    }
}
