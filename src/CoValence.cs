/*
 * A spell animation whose start hook places an atom explosion prop one unit above the classroom
 * origin, points it along the chalkboard's forward direction, starts it and plays a sound. A
 * forced end destroys the prop only if one was ever created.
 */
using UnityEngine;

public class CoValence : SpellAnimation
{

	/// <summary>
	/// Stays null until effectProp is first read, which creates the prop.
	/// </summary>
	private AtomExplosion _effectProp;
	private AtomExplosion effectProp {
		get {
			if (_effectProp == null) {
				_effectProp = Instantiate(SpellPropsManager.instance.atomExplosion);
			}
			return _effectProp;
		}
	}

    public void StartEffect_CoValence()
    {
        effectProp.gameObject.SetActive(true);
        effectProp.transform.position = teacher.GetClassroom().transform.position + Vector3.up;
        effectProp.direction = teacher.GetClassroom().chalkboard.transform.forward;         
		effectProp.StartEffect();
        teacher.audioSource.PlayOneShot(TeacherSoundManager.instance.covalency);
    }

	protected override void ForceEnd(SchoolEvent e){
		// Checks the backing field so that ForceEnd never creates a prop only to destroy it.
		if (_effectProp != null) {
			Destroy(_effectProp.gameObject);
		}
	}

}
