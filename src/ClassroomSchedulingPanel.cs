/*
 * Lets the player choose a classroom type (mainstream, special ed or honors) for a room through a
 * popup list, and passes changes on to ClassWarfare. Set shows the room's current type for a block
 * along with its humanity bonus, and SetWarfare applies the player's choice.
 */
using UnityEngine;

public class ClassroomSchedulingPanel : MonoBehaviour {

	public UIPopupList dropList;
	public UILabel txtSubject;
	Classroom room;

	[Header("Bonus hint")]
	public GameObject bonusTab;
	public UILabel txtBonus;

	bool firsttimeonly = true;

	private string honors{
		get{ return Localizer.LookUp ("class_warfare_honors"); }
	}

	private string specialEd{
		get{ return Localizer.LookUp ("class_warfare_special_ed"); }
	}

	private string mainstream{
		get{ return Localizer.LookUp ("class_warfare_mainstream"); }
	}

	private void Awake() {
		// Each item carries its ClassroomType as data, and SetWarfare casts that data back.
		dropList.Clear();
		dropList.AddItem(mainstream, ClassroomType.Mainstream);
		dropList.AddItem(specialEd, ClassroomType.SpecialEd);
		dropList.AddItem(honors, ClassroomType.Honors);
	}

	/// <summary>
	/// A room without a teacher hides the panel. A non-mainstream type shows the room's
	/// humanityBuff next to the humanity glyph.
	/// </summary>
	public void Set(Classroom room, Block block){
		if (room.teacher == null) {
			gameObject.SetActive (false);
			return;
		} else {
			bool hasBonus = false;
			gameObject.SetActive (true);
			this.room = room;
			txtSubject.text = room.teacher.subject.getColoredName ();
			if (room.teacher != null) {
				ClassroomType classroomType = room.classroomTypes [block];
				if (classroomType.Equals (ClassroomType.Mainstream)) {
					dropList.value = mainstream;
				} else {
					hasBonus = true;
					txtBonus.text = room.humanityBuff.ToString () + " " + Localizer.unicode ["|H|"];
					if (classroomType.Equals (ClassroomType.SpecialEd)) {
						dropList.value = specialEd;
					} else if (classroomType.Equals (ClassroomType.Honors)) {
						dropList.value = honors;
					}
				}
			} 
			bonusTab.SetActive (hasBonus);
		}
	}

	void OnDisable(){
		firsttimeonly = true;
	}

	/// <summary>
	/// Returns early when the list has no data, and skips the first call after each enable because
	/// OnDisable resets the flag. If the chosen type already matches the room's type for the
	/// current ClassWarfare block, nothing changes; otherwise the matching ClassWarfare method
	/// runs.
	/// </summary>
	public void SetWarfare(){
		if (dropList.data == null)
			return;

		if (firsttimeonly) {
			firsttimeonly = false;
			return;
		}

		ClassroomType t = (ClassroomType)dropList.data;

		if (t.Equals (room.classroomTypes [ClassWarfare.instance.block])) {
			// do nothing
		} else {
			switch(t){
			case ClassroomType.Honors:
				ClassWarfare.instance.Honorize (room);
				break;
			case ClassroomType.Mainstream:
				ClassWarfare.instance.Mainstream (room);
				break;
			case ClassroomType.SpecialEd:
				ClassWarfare.instance.Specialize (room);
				break;
			}
		}
	}

	void Update(){
		transform.position = Util.instance.transformFromWorldSpace(room.panelPosition.position);
	}

}
