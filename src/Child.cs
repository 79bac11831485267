/*
 * Child is the student agent that teachers act on. At setup it rolls personality, orientation and
 * friend attributes and recolors its mesh. Each frame it keeps one major quest and one minor quest
 * alive. When its humanity reaches zero it turns into a pineapple and detaches itself from other
 * children, panels, school events and selection. Quests are drawn by cumulative weight from
 * reflected ChildQuest subclasses, and class results pass through its attributes and quests. Save
 * writes flags, the quest with its type name, and attributes, which Load and LoadAttributes read
 * back.
 */
using AI;
using ChildAttributes;
using Fruitbol;
using Scenario;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class Child : Student
{
	public ChildMeshData		meshData;
	public ChildQuest			quest;
	private MinorQuest			_minorQuest;
	public bool					hasKissedSomeone 					 = false;
	[HideInInspector] public bool usedBathroom                     	 = false;
	/// <summary>
	/// Rolled as 0 or 1 in SetRandomAttributes and persisted by Save and Load.
	/// </summary>
	[HideInInspector] public int  smokerWeight        				 = 0;
	/// <summary>
	/// Cleared on every OnEnable; while set, the child waits for BlockA instead of SchoolOpen when
	/// school opens.
	/// </summary>
	[HideInInspector] public bool hacked							 = false;
	
	public Transform			headJoint;
	/// <summary>
	/// Hair renderer created by the first SetColors that has a non-negative hair index; once set,
	/// SetColors only recolors it.
	/// </summary>
	private MeshRenderer		hair				= null;

	public  MinorQuest	minorQuest
	{
		get { return _minorQuest; }
	}

	public ChildUI		childUI
	{
		get { return (ChildUI) ui; }
	}

	/// <summary>
	/// With the debug flag off, at least one grade is needed and none may be below 60; grades of 75
	/// and 59 give false, and an empty grade set gives false.
	/// </summary>
	public bool canPlayFruitbol
	{
		get
		{
			if (FruitbolDebug.fruitbolDebug) return true;
			if (grades.Count == 0)			 return false;
			foreach (GradeData data in grades.Values)
			{
				if (data.grade < 60) return false;
			}

			return true;
		}
	}

	/// <summary>
	/// humanPoints lands in 90 to 99 because the integer Random.Range excludes its maximum. Each
	/// ChildPersonalAttribute subclass is built with this child and kept when its selection weight
	/// beats a fresh roll in 0 to 1, so a weight of 0.3 passes about three times in ten.
	/// </summary>
	public override void SetRandomAttributes()
	{
		humanPoints = Random.Range(90, 100);

		IEnumerable<Type> validPersonalityTypes = Util.GetSubclasses<ChildPersonalAttribute>();
		foreach (Type type in validPersonalityTypes)
		{
			ChildPersonalAttribute attrib = (ChildPersonalAttribute)Activator.CreateInstance(type, new object[] { this });
			if (attrib.getSelectionWeight() > Random.Range(0.0f, 1.0f))
			{
				AddAttribute(attrib);
				if (attrib.attributeType == ChildAttributeType.Goth)
				{
					// Some looks rebuild meshData and call SetColors at once, so the shader and
					// hair pick up the new colors.
					meshData = new ChildMeshData(Color.black, Color.black, ChildMeshData.GothHair(), meshData.isFat, -1, meshData.hair, meshData.presentation, true);
					SetColors();
				}
				else if (attrib.attributeType == ChildAttributeType.Expressive)
				{
					meshData = new ChildMeshData(Util.RandomColor(), Util.RandomColor(), ChildMeshData.ExpressiveHair(), meshData.isFat, meshData.decal, meshData.hair, meshData.presentation);
					SetColors();
				}
				else if (attrib.attributeType == ChildAttributeType.CrossDresser)
				{
					// Gender flips, but decal, hair index and presentation are taken from the old
					// gender, so the body keeps its former look while gender reports the other
					// value.
					Gender oldGender = gender;
					gender = gender == Gender.f ? Gender.m : Gender.f;
					meshData = new ChildMeshData(meshData.shirtColor, meshData.pantsColor, meshData.hairColor, meshData.isFat, StudentManager.GetDecal(oldGender), StudentManager.instance.GetHairIndex(oldGender, meshData.isFat), oldGender);
					SetColors();
				}
				else if (attrib.attributeType == ChildAttributeType.Cantaloupian)
				{
					meshData = new ChildMeshData(meshData.shirtColor, meshData.pantsColor, SubjectManager.instance.Cantaloupian.getColor(), meshData.isFat, meshData.decal, meshData.hair, meshData.presentation);
					SetColors();
				}
			}
		}

		// Candidates are tried in the order gay, queer, straight, and only while no orientation
		// attribute is present, so at most one is added and possibly none.
		foreach (ChildOrientationAttribute attrib in new List<ChildOrientationAttribute>{new GayAttribute(this), new QueerAttribute(this), new StraightAttribute(this)})
		{
			if (_attributes.Count(a => a is ChildOrientationAttribute) == 0 && attrib.getSelectionWeight() > Random.Range(0.0f, 1.0f))
			       AddAttribute(attrib);
			
		}

		int numFriends = Random.Range(0, 3); //do this just so the SM doesn't fill every wish with only one student
		// Each randomFriend call links both children, so other children can also gain friends from
		// this child's rolls.
		for (int i = 0; i < numFriends; i++)
			randomFriend();   //set the intitial friends

		smokerWeight = Random.Range(0, 2);
	}

	/// <summary>
	/// Adds NoFriendsAttribute only when getMyFriends returns an empty list.
	/// </summary>
	public void SetNoFriends()
	{
		if (getMyFriends().Count == 0)
			this.AddAttribute(new NoFriendsAttribute(this));
	}

	protected override void OnEnable()
	{
		hacked = false;
		base.OnEnable();
	}

	/// <summary>
	/// Other children drop their social links to this child before the pineapple is spawned at this
	/// position. The morph is then recorded in morphData under the current day of year before the
	/// panels, scenario, stats, notifications and school events are updated.
	/// </summary>
	public override void Morph()
	{
		AddToHistory(Localizer.LookUp("child_history_pineapple").ToUpper());
		
		//Get rid of some things that reference the child.
		StudentManager.instance.children.Where(c => !c.Equals(this)).ToList().ForEach(c => c.CullSocialNetwork(this));
		Pineapple newPineapple = StudentManager.instance.SpawnPineapple(gender, false, transform.position);
		// The pineapple carries this child's uniqueID, the same value the selection check at the
		// end compares.
		newPineapple.uniqueID = uniqueID;
		BuildNewAspect(newPineapple);
		newPineapple.audioSource.PlayOneShot(ChildSoundManager.instance.childToPineappleMorph);
		StudentManager.instance.morphData.Add(new StudentManager.MorphData(this, newPineapple, TimeManager.instance.scaledRealTime.DayOfYear));
		PanelManager.instance.pinPanel.RemoveEntry(this);

		//Hooks
		ScenarioManager.currentScenario.MorphHappened(this, newPineapple);

		StatsManager.instance.SetChildToPineapple();

		Notification.NotificationPineapple notification = PanelManager.instance.notificationPanel.AddNotification<Notification.NotificationPineapple>();
		notification.SetAgent(this);

		SchoolQuestManager.instance.RemoveEventOnMorph(this);

		//Force close the mouse over
		PanelManager.instance.childMouseover.gameObject.SetActive(false);

		StudentManager.instance.MorphEffect(newPineapple.transform);

		//Collect morphed achievement if applicable
		if (SteamAchievements.instance != null && SteamAchievements.instance.OnMorph != null)
			SteamAchievements.instance.OnMorph();

		//If I am selected, I need to be cleared.
		if (SchoolAgentUI.SELECTED_AGENT != null && SchoolAgentUI.SELECTED_AGENT.agent is Child && SchoolAgentUI.SELECTED_AGENT.agent.uniqueID == this.uniqueID)
			SchoolAgentUI.DeSelectAll();
	}

	/// <summary>
	/// Only MinorQuest subclasses are candidates, and the chosen quest is started right away.
	/// </summary>
	public void SetMinorQuest()
	{
		//I only want minor quest types
		//Sure, this is pretty expensive because of GetSubclasses
		//Maybe this is just coded that way for inheritance or something in the future.
		_minorQuest = (MinorQuest)GetRandomQuest(from q in Util.GetSubclasses<ChildQuest>() where q.IsSubclassOf(typeof(MinorQuest)) select q);
		_minorQuest.Start();
	}

	public void SetNewQuest()
	{
		//I only want major quest types
		//Sure, this is pretty expensive because of GetSubclasses
		//Maybe this is just coded that way for inheritance or something in the future.
		quest = GetRandomQuest(from q in Util.GetSubclasses<ChildQuest>() where !q.IsSubclassOf(typeof(MinorQuest)) select q);
		quest.Start();
	}

	/// <summary>
	/// When the excluded type is GetAnA, the plain overload runs instead, so GetAnA stays in the
	/// pool; otherwise the given type is left out of the major-quest candidates.
	/// </summary>
	public void SetNewQuest(Type notThisType)
	{
		
		if (notThisType.Equals(typeof(GetAnA)))
		{
			SetNewQuest();
			return;
		}

		//Sure, this is pretty expensive because of GetSubclasses
		//Maybe this is just coded that way for inheritance or something in the future.
		quest = GetRandomQuest(from q in Util.GetSubclasses<ChildQuest>() where !q.Equals(notThisType) && !q.IsSubclassOf(typeof(MinorQuest)) select q);
		quest.Start();
	}

	//Based on known quest weighting, select a quest
	//Might just want to change this to a dict in the future
	//not based on weight
	private ChildQuest GetRandomQuest(IEnumerable<Type> validQuests)
	{
		//I don't want to select from all quests, only ones that are valid for my current state
		List<WeightedObject> weightedQuests = new List<WeightedObject>();
		// Each valid quest with positive weight is stored with the running total, not its own
		// weight. Weights 3 and 5 give entries 3 and 8, and a roll in 0 to 7 picks the first entry
		// above it, so rolls 0 to 2 choose the first quest and 3 to 7 the second.
		int totalWeight = 0;
		// Each candidate is instantiated with this child just to ask IsValidSelection and
		// GetWeight; the winner is then constructed again.
		object[] parameters = new object[]{this};
		foreach (Type type in validQuests)
		{
			ChildQuest q = (ChildQuest)Activator.CreateInstance(type, parameters);

			if (!q.IsValidSelection())
				continue;

			int weight = q.GetWeight();
			if (weight > 0)
			{
				totalWeight += weight;
				weightedQuests.Add(new WeightedObject(type, totalWeight));
			}
		}

		int rnd = Random.Range(0, totalWeight);
		WeightedObject selection = weightedQuests.FirstOrDefault(w => w.weight > rnd);

		//No qualifying quest, GetAnA is the zero case so make a new one
		//Don't use the seed here
		Type selectedQuestType = (Type)selection.o;
		if (selectedQuestType == null)
			return new GetAnA(this);

		ChildQuest quest = (ChildQuest)Activator.CreateInstance(selectedQuestType, parameters);
		return quest;
	}

	public bool hasAttributeType(ChildAttributeType attributeType)
	{
		return (_attributes.FirstOrDefault(a => a.attributeType.Equals(attributeType)) != null);
	}

	public List<Child> getMyHumanFriends()
	{
		// Another child counts as a friend when that child holds a FriendAttribute toward this
		// one, so the test reads the other side of the link.
		return (StudentManager.instance.children.Where(c => !c.Equals(this) && c.IsSocialWith<FriendAttribute>(this))).ToList();
	}

	public Child getPartner()
	{
		if (!hasAttributeType(ChildAttributeType.Dating))
			return null;

		// Returns the other child of the first DatingAttribute, or null when no Dating-type
		// attribute exists.
		return ((DatingAttribute)_attributes.First(a => a is DatingAttribute)).otherChild;
	}

	public List<Child> getWhomIAmBullying()
	{
		// Children that hold a BulliedByAttribute naming this child.
		return (StudentManager.instance.children.Where(c => !c.Equals(this) && c.GetSocialAttribute<BulliedByAttribute>(this) != null)).ToList();
	}

	private void randomFriend()
	{
		// Candidates are all other children who are not yet human friends. Both sides get a
		// FriendAttribute pointing at each other, which keeps the link symmetric.
		List<Child> validStudents = StudentManager.instance.children.Where(s => !s.Equals(this) && !getMyHumanFriends().Contains(s)).ToList();
		if (validStudents.Count() > 0)
		{
			//A simple uniform random selection
			Child selectedStudent = validStudents[Random.Range(0, validStudents.Count())];
			AddAttribute(new FriendAttribute(this, selectedStudent));
			selectedStudent.AddAttribute(new FriendAttribute(selectedStudent, this));
		}
	}

	protected override void modifyCastUponByAttributes(ref int grade, ref int humanity, Subject subject)
	{
		// Adds every attribute's modifiers to the incoming values; modifiers of +5 and -3 raise
		// the grade by 2.
		foreach (ChildAttribute attrib in _attributes)
		{
			grade 		+= attrib.getGradesModifier(subject.subjectType);
			humanity 	+= attrib.getHumanityModifier();
		}
	}

	protected override void modifyCastUponByQuest(ref int grade, ref int humanity, Teacher teacher)
	{
		// A GetAnA quest reacts only to a teacher of its own subject.
		if (quest is GetAnA && ((GetAnA)quest).subject.subjectType == teacher.subjectType)
			((GetAnA)quest).tryToSucceed(grade);

		// A CheatOnTest minor quest may change grade and humanity through the ref parameters.
		if (minorQuest is CheatOnTest)
			((CheatOnTest)minorQuest).Cheat(ref grade, ref humanity, teacher);
	}

	protected override void Update()
	{
		base.Update();
		// The two quests are replaced independently. Either replacement restarts the current task
		// from a new MetaRootTask.
		if (quest == null || !quest.IsStillValid())
		{
			SetNewQuest();
			currentTask = new MetaRootTask(this);
		}

		if (minorQuest == null || !minorQuest.IsStillValid())
		{
			SetMinorQuest();
			currentTask = new MetaRootTask(this);
		}
	}

	protected override bool IsMorph()
	{
		return humanPoints <= 0;
	}

	protected override SchoolEventType eventICareAboutAtSchoolOpen()
	{
		if (hacked)
			return SchoolEventType.BlockA;

		return SchoolEventType.SchoolOpen;
	}

	/// <summary>
	/// Walks the Block values in declaration order and stops after the scenario's block count, so
	/// with two blocks only the first two appear. A block with no classroom prints None; otherwise
	/// it prints the colored subject and the teacher on an indented line.
	/// </summary>
	public string GetScheduleAsString()
	{
		Dictionary<Block, Classroom> schedule = GetSchedule();
		string s = string.Empty;
		int i = 0;
		foreach (Block e in System.Enum.GetValues(typeof(Block)))
		{
			if (i >= ScenarioManager.currentScenario.GetNumBlocks())
				return s;

			s += "Block " + e.ToString() + ": ";
			if (!schedule.ContainsKey(e)) 
			{
				s += "None";
			} 
			else 
			{
				s += schedule[e].subject.getColoredName();
				s += "\n             " + schedule[e].teacher.getName();
			}
			s += "\n\n";
			i++;
		}
		return s;
	}

	protected override Transform GetDeskSeat(Desk d)
	{
		return d.chairSeat;
	}

	protected override float GetMaxSpeed()
	{
		// HighPoly fixes the speed at 1 whatever the base value is.
		if (hasAttributeType(ChildAttributeType.HighPoly))
			return 1;
		return base.GetMaxSpeed();
	}

	protected override int GetRunMultiplier()
	{
		// Slow is checked first, so a child with both Slow and Fast runs at multiplier 1.
		if (hasAttributeType(ChildAttributeType.Slow))
			return 1;
		else if (hasAttributeType(ChildAttributeType.Fast))
			return 3;
		else
			return base.GetRunMultiplier();
	}

	/// <summary>
	/// The quest's type name is stored beside the quest so that Load can pick the matching concrete
	/// type; with no quest, neither key is written.
	/// </summary>
	public override void Save()
	{
		base.Save();

		ES2.Save<bool>(hasKissedSomeone, GetPath() + "hasKissedSomeone");
		ES2.Save<int>(smokerWeight, GetPath() + "smokerWeight");

		if (quest != null)
		{
			ES2.Save<string>(quest.GetType().ToString(), GetPath() + "questType");
			ES2.Save<ChildQuest>(quest, GetPath() + "quest");
		}

		//Save all attributes
		attributes.ToList().ForEach(a => a.Save());
	}

	public override void Load(int id)
	{
		base.Load(id);

		// The tag joins GetTag and the id, giving child5 for id 5.
		String tag = GetTag() + id;

		hasKissedSomeone = ES2.Load<bool>(GetPath(tag + "hasKissedSomeone"));
		smokerWeight = ES2.Load<int>(GetPath(tag + "smokerWeight"));

		// Without a saved questType key the quest is left as it is.
		if (ES2.Exists(GetPath(tag + "questType")))
		{
			// Only the seven listed quest types are loaded; any other type logs an error and
			// leaves quest unchanged.
			Type t = Type.GetType(ES2.Load<string>(GetPath(tag + "questType")));
			String loadPath = GetPath(tag + "quest");

			if (t.Equals(typeof(AskOut)))
			{
				quest = ES2.Load<AskOut>(loadPath);
			}
			else if (t.Equals(typeof(BreakUp)))
			{
				quest = ES2.Load<BreakUp>(loadPath);
			}
			else if (t.Equals(typeof(FightWithFriend)))
			{
				quest = ES2.Load<FightWithFriend>(loadPath);
			}
			else if (t.Equals(typeof(FormABand)))
			{
				quest = ES2.Load<FormABand>(loadPath);
			}
			else if (t.Equals(typeof(GetAnA)))
			{
				quest = ES2.Load<GetAnA>(loadPath);
			}
			else if (t.Equals(typeof(NewFriend)))
			{
				quest = ES2.Load<NewFriend>(loadPath);
			}
			else if (t.Equals(typeof(Kiss)))
			{
				quest = ES2.Load<Kiss>(loadPath);
			}
			else
			{
				Debug.LogError(t + " is no good for the soul.");
			}
		}
	}

	/// <summary>
	/// Rebuilds attributes from save tags that contain _attributeType_ and child_ followed by the
	/// uniqueID and an underscore. The trailing underscore keeps child_1_ from matching child_12_.
	/// The fourth underscore-separated piece of the tag is taken as the attribute's type name.
	/// </summary>
	public void LoadAttributes()
	{
		//"child_attributetype_Popular_id"
		IEnumerable<String> attributeTags = ES2.GetTags(Util.saveFile).Where(t => t.Contains("_attributeType_") && t.Contains("child_" + uniqueID + "_"));
		foreach (String tag in attributeTags)
		{
			String[] data = tag.Split('_');
			Type t = Type.GetType(data[3]);

			// The type needs a parameterless constructor. ES2.Load is closed over the runtime type
			// by reflection, and because that method is static, the fresh instance passed as the
			// invoke target is ignored.
			var childAttrib = Activator.CreateInstance(t);
			var method = typeof(ES2).GetMethod("Load", new Type[] { typeof(String) });
			var methodRef = method.MakeGenericMethod(new Type[] { t });

			object[] param = { Util.saveFile + "?tag=" + tag };
			ChildAttribute attrib = (ChildAttribute)methodRef.Invoke(childAttrib, param);
			// Attributes are added straight to _attributes rather than through AddAttribute.
			_attributes.Add(attrib);
		}
	}

	/// <summary>
	/// Parses the last underscore-separated piece as the id, so a tag ending in _12 yields 12; a
	/// non-numeric ending throws FormatException.
	/// </summary>
	private static int GetID(String tag)
	{
		String[] data = tag.Split('_');
		return Int32.Parse(data[data.Length - 1]);
	}

	protected override String GetTag()
	{
		return "child";
	}

	public override void OnSchoolOpen(SchoolEvent e)
	{
		base.OnSchoolOpen(e);

		//Reset every morning.
		usedBathroom = false;

		//Remove all temporary attributes
		//Could be better placed somewhere else, but this is the most convenient spot for now.
		_attributes.RemoveWhere(a => a.IsTemporary());

		// Temporary attributes are removed before the new roll, so today's new ones survive. Each
		// TemporaryAttribute subclass then gets its own chance against a roll in 0 to 1.
		IEnumerable<Type> validTempTypes = Util.GetSubclasses<TemporaryAttribute>();
		foreach (Type type in validTempTypes)
		{
			TemporaryAttribute attrib = (TemporaryAttribute)Activator.CreateInstance(type, new object[] { this });
			if (attrib.getSelectionWeight() > Random.Range(0.0f, 1.0f))
			       AddAttribute(attrib);
		}
	}

	public override void Sit(Transform t, bool isDesk)
	{
		base.Sit(t, isDesk);
		// At a desk the child turns to face the chalkboard of its current teacher's classroom.
		if (isDesk)
			transform.LookAt(currentTeacher.GetClassroom().chalkboard.transform.position);
	}

	public void SetColors()
	{
		// Shirt, pants, undershirt and alpha colors fill the four channel slots of the skin
		// shader, and that material becomes childUI.defaultMaterial.
		childUI.skin.material.SetColor("_RedColor", meshData.shirtColor);
		childUI.skin.material.SetColor("_GreenColor", meshData.pantsColor);
		childUI.skin.material.SetColor("_BlueColor", meshData.undershirtColor);
		childUI.skin.material.SetColor("_AlphaColor", meshData.alpha);
		childUI.defaultMaterial = childUI.skin.material;
		// Hair is instantiated at most once and only recolored afterwards; a negative hair index
		// creates no hair.
		if (hair != null)
			hair.material.color = meshData.hairColor;
		else if (meshData.hair >= 0)
		{
			MeshRenderer[] hairMeshes;
			// The mesh set follows presentation rather than gender, plus fatness, so a
			// cross-dresser gets hair that matches its former gender.
			if (this.meshData.presentation == Gender.m)
			{
				if (this.meshData.isFat)
					hairMeshes = StudentManager.instance.sethFatHair;
				else
					hairMeshes = StudentManager.instance.sethSkinnyHair;
			}
			else
			{
				if (this.meshData.isFat)
					hairMeshes = StudentManager.instance.amandaFatHair;
				else
					hairMeshes = StudentManager.instance.amandaSkinnyHair;
			}
			// The copy is parented to headJoint at zero local offset so it follows the head.
			GameObject newHair = Instantiate(hairMeshes[meshData.hair].gameObject);
			newHair.transform.parent = headJoint;
			newHair.transform.localPosition = Vector3.zero;
			hair = newHair.GetComponent<MeshRenderer>();
			hair.material.SetColor("_Color", meshData.hairColor);
		}
	}
}
