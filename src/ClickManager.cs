/*
 * Routes mouse clicks on the game world to selection and targeting when the pointer is not over
 * the UI and the camera is not click-panning. A right click first tries a laser zap by the
 * selected teacher, then a hack by the vice principal, and otherwise passes the click to the
 * selected agent. A left click raycasts into the scene and selects what it hits: an agent by its
 * type, a classroom's teacher, a seated student at a desk, or a special room. The targeting checks
 * play a failure sound when a child is under the cursor but cannot be targeted.
 */
using UnityEngine;
using Scenario;

public class ClickManager : MonoBehaviour {

	public static ClickManager instance;
	
	/// <summary>
	/// Stores this component as the shared instance that other code reaches through
	/// ClickManager.instance.
	/// </summary>
	void Awake(){
		instance = this;
	}
	
	// Update is called once per frame
	void Update () {

		// Clicks that land on UI or start a camera pan must not also act on the world behind them.
		if (UICamera.isOverUI) {
			return;
		}
		if (PlanarCameraController.instance.IsClickPan()) {
			return;
		}
		
		if (Input.GetMouseButtonDown (1)) {
			// The zap comes first, so a valid laser target takes priority over a hack and over the
			// agent's own right-click action.
			Child zapped = zappedChild ();
			if (zapped != null) {
                // zappedChild only returns a child when SELECTED_TEACHER is set and available, so
                // teacher is non-null here.
                Teacher teacher = SchoolAgentUI.SELECTED_TEACHER;
				teacher.laser.StartZap(teacher, zapped);
			}
			else
			{
				Child hacked = hackedChild();
				if (hacked != null) {
                    // The faculty entry for the vice principal type is cast directly, so that
                    // entry must hold a VicePrincipal.
                    VicePrincipal agent = (VicePrincipal)SpecialFacultyManager.instance.faculty[SpecialFaculty.SpecialFacultyType.vicePrincipal];
					agent.hack.StartZap(agent, hacked);
				}
				else
				{
					if (SchoolAgentUI.SELECTED_AGENT != null)
						SchoolAgentUI.SELECTED_AGENT.OnRightClick();
				}
			}
		}
		else if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			// Only colliders within 100 units along the ray count; a miss does nothing.
			if (Physics.Raycast(ray, out hit, 100)) 
            {
				GameObject gameObject = hit.collider.gameObject;
				SchoolAgent schoolAgent = gameObject.GetComponent<SchoolAgent>();
				
				if (schoolAgent != null)
				{
					if (schoolAgent is Student) SelectStudent((Student)schoolAgent);
                    else if (schoolAgent is Teacher) SchoolAgentUI.SelectTeacher((Teacher)schoolAgent);
                    else if (schoolAgent is SpecialFaculty) SchoolAgentUI.SelectSpecialFaculty((SpecialFaculty)schoolAgent);
				}
				else 
				{
                    Classroom classroom = gameObject.GetComponent<Classroom>();

                    // A classroom with a teacher ends the click here; otherwise a desk is tried,
                    // and an object with neither component falls through to the special room
                    // check.
                    if (!SelectClassroom(classroom) && gameObject.GetComponent<Desk>() != null)
					{
                        Desk desk = gameObject.GetComponent<Desk>();
						
                        if (desk != null)
                        {
                            Block block;
							
                            // During a block the desk's student for that block is selected if they
                            // are sitting; outside a block, or with an empty or standing seat, the
                            // click selects the desk's classroom teacher.
                            if (TimeManager.instance.getCurrentBlock(out block))
                            {
								Student sitting = desk.students[block];
                                if (sitting != null && sitting.IsSitting())
                                {
                                    SelectStudent(sitting);
                                }
                                else
                                {
                                    Classroom desksClassroom = desk.classroom;
                                    SelectClassroom(desksClassroom); 
                                }
                            }
                            else
                            {
                                Classroom desksClassroom = desk.classroom;
                                SelectClassroom(desksClassroom);
                            }
                        }
					}
                    else
                    {
                        SpecialRoom specialRoom = gameObject.GetComponent<SpecialRoom>();
                        if (specialRoom != null) specialRoom.Click();
                    }
				}
			}
		}
		
	}
	
	/// <summary>
	/// Pineapple is tested before Child, so a student matching both is shown as a pineapple; a
	/// student of neither type selects nothing.
	/// </summary>
	private void SelectStudent(Student student)
	{
		if (student is Pineapple)
            SchoolAgentUI.SelectPineapple((Pineapple)student);
		
		else if (student is Child)
            SchoolAgentUI.SelectChild((Child)student);
	}
	
    // Returns true if there is a teacher in the classroom
	private bool SelectClassroom(Classroom classroom)
	{
		if (classroom != null && classroom.teacher != null) 
        {
            SchoolAgentUI.SelectTeacher(classroom.teacher);
            return true;
        }
        return false;
	}
    		
	private void ZapFailSound(){
		UISoundManager.instance.Play (UISoundManager.instance.cannotHire);
	}
	
	/// <summary>
	/// Returns null when the scenario forbids lasers, no teacher is selected, or the teacher is
	/// unavailable; a child under the cursor that cannot be lasered plays the failure sound and
	/// also yields null.
	/// </summary>
	public Child zappedChild(){
        if (!ScenarioManager.currentScenario.AllowLasers() || SchoolAgentUI.SELECTED_TEACHER == null || !SchoolAgentUI.SELECTED_TEACHER.isAvailable) return null;
		Child child = Util.Raycasted<Child>();

		if(child != null){
			if(child.childUI.CanBeLasered()){
				return child;
			}else{
				ZapFailSound();
				return null;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Only works while the selected agent is the vice principal; the hack test passes false to
	/// CanBeHacked, and a child that fails it plays the failure sound.
	/// </summary>
	public Child hackedChild(){
        if (SchoolAgentUI.SELECTED_AGENT == null || !(SchoolAgentUI.SELECTED_AGENT.agent is VicePrincipal)) return null;
		Child child = Util.Raycasted<Child>();
		
		if(child != null){
            if (child.childUI.CanBeHacked(false))
            {
                return child;
            }
            else
            {
                ZapFailSound();
                return null;
            }
		}
		return null;
	}
	
}
