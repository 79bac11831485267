/*
 * Drives a teacher's on-screen behaviour. Start caches the spell-effect components found under
 * this object. castSpellAnimation picks an Animator trigger, a sound and a child effect from the
 * teacher's current spell type. GetSuccessColor turns a spell's success score into a display
 * colour. Hover handling fills the shared teacher mouseover panel, and it works only for teachers
 * in TeacherManager.teachers. Every member that reads teacher expects the inherited agent to hold
 * a Teacher.
 */
using UnityEngine;

public class TeacherUI : SchoolAgentUI {

	IronicSchenectedy ironicSchenectady;
	ChandrasekharLimit chandrasekharLimit;
	InvisibleHandSpell invisibleHand;
	Redd_Pra_LaundeyatSpell reddPraLaundeyat;
	CoValence covalency;
    Televiser televiser;
    public Transform laserTargeter;

	/// <summary>
	/// Each effect component is looked up once, after the base setup runs. castSpellAnimation uses
	/// these cached references, so an effect missing from the children leaves its field null.
	/// </summary>
	protected override void Start(){

		base.Start();

		ironicSchenectady = GetComponentInChildren<IronicSchenectedy>();

		chandrasekharLimit = GetComponentInChildren<ChandrasekharLimit>();

		invisibleHand = GetComponentInChildren<InvisibleHandSpell>();

		reddPraLaundeyat = GetComponentInChildren<Redd_Pra_LaundeyatSpell>();

		covalency = GetComponentInChildren<CoValence>();

        televiser = GetComponentInChildren<Televiser>();
    }
    /// <summary>
    /// This is a cast, not a stored field. A null agent gives null, and an agent that is not a
    /// Teacher throws InvalidCastException.
    /// </summary>
    public Teacher teacher{
		get{
			return (Teacher)agent;
		}
	}

    public Animator teacherAnimator{
        get{
            return teacher.animator;
        }
    }

	public void CastSpellGeneric(){
	}
    public string GetTooltipText() {
        return teacher.GetNameWithHonorific() + "   " + Util.GetLetterGrade(teacher.grade);
    }

    /// <summary>
    /// The branch comes from teacher.spell.spellType. Some types only fire a trigger, while others
    /// also start a cached child effect or play a one-shot clip. Types with no branch fall through
    /// to the empty CastSpellGeneric.
    /// </summary>
    public void castSpellAnimation(bool xp){
		LessonPlanSpell spell = teacher.spell;

		if(spell.spellType.Equals(SpellType.Memorizer)){
            teacher.teacherRig.Memorizer();
            teacherAnimator.SetTrigger("memorizer");
		}
        else if (spell.spellType.Equals(SpellType.Televiser)) {
            teacherAnimator.SetTrigger("televiser");
            televiser.TeleviserOpenMouth();
        }
        else if(spell.spellType.Equals(SpellType.Quantification)){
			teacherAnimator.SetTrigger("quantification");
		}
		else if(spell.spellType.Equals(SpellType.Wetereologi)){
			teacherAnimator.SetTrigger("weterologi");
		}
		else if(spell.spellType.Equals(SpellType.Covalency)){
			teacherAnimator.SetTrigger("covalency");
			covalency.StartEffect_CoValence();
		}
		else if(spell.spellType.Equals(SpellType.IambicSynecdoche)){
			teacherAnimator.SetTrigger("iambic");
		}
		else if(spell.spellType.Equals(SpellType.Aquilizer)){
			teacherAnimator.SetTrigger("aquilizer");
		} 
		else if(spell.spellType.Equals(SpellType.Trigonomancy)){
			teacherAnimator.SetTrigger("trigonomancy");
		}
		else if(spell.spellType.Equals(SpellType.IronicSchenectady)){
			teacherAnimator.SetTrigger("ironic");
			ironicSchenectady.IronicShenectedy_StartEffect();
		}
		else if(spell.spellType.Equals(SpellType.ChandrasekharLimit)){
			teacherAnimator.SetTrigger("chandrasekhar");
			teacher.audioSource.PlayOneShot(TeacherSoundManager.instance.chandrasekhar);
			chandrasekharLimit.ChandrasekharLimit_StartEffect();
		}
		else if(spell.spellType.Equals(SpellType.InvisibleHand)){
			invisibleHand.InvisibleHand_StartEffect();
			teacherAnimator.SetTrigger("invisible");
			teacher.audioSource.PlayOneShot(TeacherSoundManager.instance.invisibleHand);
		}
		else if(spell.spellType.Equals(SpellType.Laundeyat)){
			teacher.audioSource.PlayOneShot(TeacherSoundManager.instance.reddPraLaundeyat);
			reddPraLaundeyat.ReddPraLaundeyat_StartEffect();
			teacherAnimator.SetTrigger("laundeyat");
		}
		else {
            CastSpellGeneric();
		}
	}

	public void failAnimation(){
		teacherAnimator.SetTrigger("fizzle");
	}

	protected override void MouseExit(){
		PanelManager.instance.teacherMouseover.gameObject.SetActive(false);
	}

	/// <summary>
	/// Set is skipped while the panel is already active, so a repeated enter does not refill it.
	/// </summary>
	protected override void MouseEnter(){
		if(!PanelManager.instance.teacherMouseover.gameObject.activeSelf){
			PanelManager.instance.teacherMouseover.Set(teacher);
		}

	}
	protected override AudioClip GetSelectionClip(){
		if(teacher == null){
			return UISoundManager.instance.WatkinsSelectSound();
		}

		// A null teacher and female teachers get the Watkins sound, and every other teacher gets
		// the Alter sound.
		if(teacher.gender.Equals(Gender.f)){
			return UISoundManager.instance.WatkinsSelectSound();
		}
		return UISoundManager.instance.AlterSelectSound();
	}
	/// <summary>
	/// A score of 90 or more is green, 75 to 89 is white, 50 to 74 uses the energy-warning colour,
	/// and anything lower uses the energy-low colour. A score of 80 therefore shows white.
	/// </summary>
	public Color GetSuccessColor(SpellType spellType){
		int success = teacher.SpellSuccess(spellType);
		if(success>=90) return ColorManager.Green;
		if(success>=75) return Color.white;
		if(success>=50) return ColorManager.EnergyWarning;
		return ColorManager.EnergyLow;
	}
	/// <summary>
	/// If agent is still null, it is filled from this object's SchoolAgent before the teacher cast
	/// is read.
	/// </summary>
	public Color GetSuccessColor(){
		if(agent == null){
			agent = GetComponent<SchoolAgent>();
		}

		return GetSuccessColor(teacher.spellType);
	}
	/// <summary>
	/// The base hover runs only for teachers in TeacherManager's list. Exit uses the same check, so
	/// enter and exit stay paired.
	/// </summary>
	protected override void OnMouseEnter(){
		if(TeacherManager.instance.teachers.Contains(teacher)){
			base.OnMouseEnter();
			
		}
	}
	protected override void OnMouseExit(){
		if(TeacherManager.instance.teachers.Contains(teacher)){
			base.OnMouseExit();	
		}
		
	}
}
