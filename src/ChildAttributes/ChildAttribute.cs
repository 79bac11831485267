/*
 * Models child traits: an abstract base holds per-subject grade modifiers, teasing weights, quest
 * selection weights, dating weights and friend weights, and concrete traits override small virtual
 * getters to set them. The base constructor records the current scaled time, binds the student,
 * gives the trait an id one past the highest id on any student's attribute, and builds the grade
 * table through virtual hooks. GetTooltip builds localized tooltip text by calling those same
 * getters in a fixed section order. Loading goes through the parameterless constructor, then Read,
 * then SecondPass, which looks the student up again by the stored id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ChildAttributes
{
	//*****************************************Main Class*****************************************
	public abstract class ChildAttribute : IEqualityComparer<ChildAttribute>
	{
		//The ChildAttribute class. The traits a child can have are subclasses of the ChildAttribute class.

		protected DateTime time;

		protected Student _student;
		/// <summary>
		/// Mirrors the owner's id so that Write can store it and, after Read, SecondPass can look
		/// the owner up again.
		/// </summary>
		private int studentID;

		/// <summary>
		/// Set to one more than the highest id found across every student's attributes. It is also
		/// part of the save tag, so it tells apart two attributes of one type on the same child.
		/// </summary>
		public int uniqueID;

		/// <summary>
		/// Maps each of the five subjects to a grade modifier. SetGradeModifiers rebuilds it, and
		/// LateSetGradeModifiers may change single entries afterwards.
		/// </summary>
		protected Dictionary<SubjectType, int> _gradesPerSubject;

		/// <summary>
		/// Maps quest types to integer weights. The tooltip shows each as the weight times ten
		/// percent. Only the student constructor and Read fill it, so it stays null after the
		/// parameterless constructor until Read runs.
		/// </summary>
		protected Dictionary<Type, int> selectionWeights;

		/// <summary>
		/// Teasing weights are small integers. getTeaseExplanation shows them multiplied by ten as
		/// percentages, so 5 appears as 50%.
		/// </summary>
		public abstract int getTeaserWeight();

		public abstract int getTeaseeWeight();

		public abstract string getName();

		protected abstract string GetInitHistory(Student student);

		protected abstract ChildAttributeType GetAttributeType();

		/// <summary>
		/// The order matters: the id scan and the grade setup come after the student is bound, and
		/// selection weights are filled last.
		/// </summary>
		public ChildAttribute(Student student)
		{
			time = TimeManager.instance.scaledRealTime;
			_student = student;
			studentID = _student.uniqueID;
			uniqueID = GetUniqueID();

			// This virtual call runs before any subclass constructor body. Subclass fields still
			// have default values here, which is why ProudOfGradesAttribute calls
			// LateSetGradeModifiers afterwards.
			SetGradeModifiers();
			selectionWeights = GetSelectionWeights();
		}

		/// <summary>
		/// Used when loading. There is no student yet and no selection weights; Read and SecondPass
		/// fill them in.
		/// </summary>
		public ChildAttribute()
		{
			time = TimeManager.instance.scaledRealTime;
			uniqueID = GetUniqueID();

			SetGradeModifiers();
		}

		public ChildAttributeType attributeType
		{
			get
			{
				return GetAttributeType();
			}
		}

		public Student student
		{
			get
			{
				return _student;
			}
		}

		/// <summary>
		/// A direct cast. It throws InvalidCastException if the owner is a Student but not a Child.
		/// Every gender-based method below goes through it.
		/// </summary>
		protected Child child
		{
			get
			{
				return (Child)_student;
			}
		}

		public Dictionary<SubjectType, int> gradesPerSubject
		{
			get
			{
				return _gradesPerSubject;
			}
		}

		protected virtual Dictionary<Type, int> GetSelectionWeights()
		{
			return new Dictionary<Type, int>();
		}

		/// <summary>
		/// Returns 0 for any quest type this trait does not list. It requires selectionWeights to
		/// be filled already.
		/// </summary>
		public int GetQuestChoiceWeight(Type t)
		{
			if (!selectionWeights.ContainsKey(t))
			{
				return 0;
			}

			return selectionWeights[t];
		}

		/// <summary>
		/// Gives all five subjects the same basic modifier. For example, InABandAttribute yields -5
		/// in each subject and HighPoly yields +10 in each.
		/// </summary>
		protected virtual void SetGradeModifiers()
		{
			int mod = getBasicGradesModifier();

			_gradesPerSubject = new Dictionary<SubjectType, int>()
			{
				{SubjectType.Cantaloupian, mod},
				{SubjectType.English, mod},
				{SubjectType.History, mod},
				{SubjectType.Math, mod},
				{SubjectType.Science, mod},
			};
		}

		/// <summary>
		/// Empty hook for overrides that adjust single subjects after the uniform table exists.
		/// </summary>
		protected virtual void LateSetGradeModifiers()
		{

		}

		/// <summary>
		/// Flattens the attribute lists of all students. It returns 0 when there are none, and
		/// otherwise the maximum plus one: with existing ids 0, 3 and 7 the result is 8.
		/// </summary>
		private int GetUniqueID()
		{
			IEnumerable<ChildAttribute> attributes = StudentManager.instance.students.SelectMany(delegate (Student s) {
				return s.attributes;
			});

			if (attributes.Count() == 0)
			{
				return 0;
			}

			return attributes.Max((ChildAttribute a) => a.uniqueID) + 1;
		}

		/// <summary>
		/// Indexes the table directly, so a subject missing from it throws KeyNotFoundException.
		/// </summary>
		public int getGradesModifier(SubjectType subject)
		{
			return _gradesPerSubject[subject];
		}

		protected virtual int getBasicGradesModifier()
		{
			return 0;
		}

		public virtual int getHumanityModifier()
		{
			return 0;
		}

		protected virtual string GetMajorExplanation()
		{
			return GetGradesExplanation();
		}

		/// <summary>
		/// Red for negative values and green for zero or above. The text is wrapped in a [hex]…[-]
		/// color tag and followed by the symbol looked up under the |G| key.
		/// </summary>
		private string getGradesSubjectString(int i)
		{
			Color clr = i < 0 ? ColorManager.RedLight : ColorManager.Green;

			return "[" + ColorManager.ColorToHex(clr) + "]" + Util.GetStringFromInt(i) + " " + Localizer.unicode["|G|"] + "[-]";
		}

		/// <summary>
		/// Returns one line when all subjects share a value. Otherwise it lists each positive
		/// subject as a modifier line followed by the subject's colored name, with blank lines
		/// between subjects.
		/// </summary>
		protected virtual string GetGradesExplanation()
		{
			HashSet<int> allGrades = new HashSet<int>(gradesPerSubject.Values);

			// When all five values are equal, a value of zero gives no text. Any other shared
			// value is shown once, using getBasicGradesModifier rather than a per-subject entry.
			if(allGrades.Count == 1)
			{
				if(allGrades.First() == 0)
				{
					return string.Empty;
				}

				int grade = getBasicGradesModifier();
				return getGradesSubjectString(grade);
			}

			List<string> clauses = new List<string>();

			// Counts the positive subjects so that a blank separator goes after every listed
			// subject except the last. With only Math at +5, gradedSubjects is 1 and no blank is
			// added. Zero and negative subjects are left out of this mixed case.
			int gradedSubjects = gradesPerSubject.Values.Count(delegate(int i) { return i > 0; });
			int sans = 0;

			foreach (SubjectType type in gradesPerSubject.Keys)
			{
				Subject sub = SubjectManager.instance.subjectsDict[type];
				int modifier = gradesPerSubject[type];

				if(modifier > 0)
				{
					clauses.Add(getGradesSubjectString(gradesPerSubject[type]) + "\n" + sub.getColoredName());
					if(sans < gradedSubjects - 1)
					{
						clauses.Add(string.Empty);
					}
					sans++;
				}
			}

			string result = string.Empty;

			for(int i = 0; i < clauses.Count; i++)
			{
				result += clauses[i];

				if(i < clauses.Count - 1)
				{
					result += "\n";
				}
			}

			return result;
		}

		/// <summary>
		/// Each side appears only when its weight is nonzero. For example, NoFriendsAttribute shows
		/// be-teased 50% and tease-someone -10%, under a teasing header that is added only if some
		/// text remains.
		/// </summary>
		protected virtual string getTeaseExplanation()
		{
			string teasee = getTeaseeWeight() != 0 ? (Localizer.LookUp("child_attribute_be_teased") + ": " + Util.GetStringFromInt(getTeaseeWeight() * 10) + "%") : string.Empty;
			string teaser = getTeaserWeight() != 0 ? (Localizer.LookUp("child_attribute_tease_someone") + ": " + Util.GetStringFromInt(getTeaserWeight() * 10) + "%") : string.Empty;
			string combined = Util.CombineStrings(teasee, teaser);

			if (combined != string.Empty)
			{
				combined = Localizer.LookUp("child_attributes_teasing") + "\n" + combined;
			}

			return combined;
		}

		protected virtual string getOtherExplanation()
		{
			return string.Empty;
		}

		/// <summary>
		/// Sections appear in this order: bold grades, teasing, friends, quest weights, dating,
		/// then miscellaneous. Empty sections are skipped, and the entries are joined with single
		/// newlines and no trailing newline.
		/// </summary>
		public virtual string GetTooltip()
		{
			List<string> explanation = new List<string>();

			string gradesExp = GetMajorExplanation();

			if(gradesExp != string.Empty)
			{
				gradesExp = "[b]" + gradesExp + "[/b]";
			}

			AddExplanationEntry(ref explanation, gradesExp);

			string teaseExplanation = getTeaseExplanation();
			AddExplanationEntry(ref explanation, teaseExplanation, true);

			string friendExplanation = GetFriendedExplanation();
			AddExplanationEntry(ref explanation, friendExplanation, true);

			bool addedHeader = false;

			// The quest header is added once, before the first qualifying quest, with a blank line
			// before it. The quest lines after it follow without blank lines between them.
			foreach (Type t in selectionWeights.Keys)
			{
				// Quest types that derive from MinorQuest are left out of the tooltip, although
				// GetQuestChoiceWeight still returns their weights.
				if (!t.IsSubclassOf(typeof(MinorQuest)))
				{
					// Each quest type shown here needs an entry in ChildQuest.weightTags, or the
					// dictionary lookup throws.
					string q = Localizer.LookUp("quest_weight_" + ChildQuest.weightTags[t]);
					q += ": " + Util.GetStringFromInt(selectionWeights[t] * 10) + "%";

					if (!addedHeader)
					{
						addedHeader = true;
						AddExplanationEntry(ref explanation, Localizer.LookUp("child_attributes_quest"), true);
					}

					AddExplanationEntry(ref explanation, q);
				}
			}

			// Sex appeal and say-yes text share a single dating header and section.
			string sexAppealExplanation = GetSexAppealExplanation();
			string sayYesExplanation = GetSayYesExplanation();
			string datingExplanation = Util.CombineStrings(sexAppealExplanation, sayYesExplanation);

			if(datingExplanation != string.Empty)
			{
				datingExplanation = Localizer.LookUp("trait_weight_dating") + "\n" + datingExplanation;
				AddExplanationEntry(ref explanation, datingExplanation, true);
			}

			string otherExplanation = getOtherExplanation();

			if(otherExplanation != string.Empty)
			{
				otherExplanation = Localizer.LookUp("child_attributes_misc") + "\n" + otherExplanation;
			}

			AddExplanationEntry(ref explanation, otherExplanation, true);

			string result = string.Empty;

			for(int i = 0; i < explanation.Count; i++)
			{
				if(i != explanation.Count - 1)
				{
					result = result + explanation[i] + "\n";
				}
				else
				{
					result += explanation[i];
				}
			}

			return result;
		}

		/// <summary>
		/// Ignores empty entries. When extraStartingLine is set, it adds a blank line first, but
		/// only if the list is not empty and does not already end in a blank. That keeps section
		/// gaps to one line and avoids a gap at the top.
		/// </summary>
		private void AddExplanationEntry(ref List<string> explanation, string entry, bool extraStartingLine)
		{
			if(entry != string.Empty)
			{
				if(extraStartingLine && explanation.Count > 0 && explanation.Last() != string.Empty)
				{
					explanation.Add(string.Empty);
				}

				explanation.Add(entry);
			}
		}

		private void AddExplanationEntry(ref List<string> explanation, string entry)
		{
			AddExplanationEntry(ref explanation, entry, false);
		}

		/// <summary>
		/// Weights of 0, and of magnitude 999 such as the -999 that the orientation traits use,
		/// produce no text. Other weights are shown times 100 and truncated, so 0.3 becomes 30%.
		/// </summary>
		private string GetPercentString(string tag, float weight)
		{
			if(weight == 0f || Mathf.Abs(weight) == 999f)
			{
				return string.Empty;
			}

			return Localizer.LookUp("trait_weight_" + tag) + ": " + Util.GetStringFromInt((int)(weight * 100)) + "%";
		}

		/// <summary>
		/// Adds history only when the subclass returns non-empty text. Orientation and personal
		/// traits always return empty text, so they add nothing.
		/// </summary>
		public void AddInitHistory(Student student)
		{
			string historyEntry = GetInitHistory(student);

			if (historyEntry != string.Empty)
			{
				student.AddToHistory(historyEntry);
			}
		}

		protected virtual float GetSayYesWeightDefault() 
		{ 
			return 0f; 
		}

		protected virtual float GetSayYesWeightStraight() 
		{ 
			return 0f; 
		}

		protected virtual float GetSayYesWeightGay() 
		{ 
			return 0f; 
		}

		/// <summary>
		/// Adds the default weight to either the same-gender or the other-gender weight. A
		/// StraightAttribute child asked by a same-gender student gets 0 + (-999) = -999.
		/// </summary>
		public virtual float GetSayYesWeight(Student otherStudent)
		{
			float sayYes = GetSayYesWeightDefault();

			if(otherStudent.gender == child.gender)
			{
				sayYes += GetSayYesWeightGay();
			}
			else
			{
				sayYes += GetSayYesWeightStraight();
			}

			return sayYes;
		}

		/// <summary>
		/// Uses the same per-line label keys as the sex appeal text but a different header. Lines
		/// skipped by GetPercentString drop out, and the header is added only if at least one line
		/// remains.
		/// </summary>
		private string GetSayYesExplanation()
		{
			List<string> explanation = new List<string>();

			explanation.Add(GetPercentString("sex_appeal_general", GetSayYesWeightDefault()));
			explanation.Add(GetPercentString("sex_appeal_straight", GetSayYesWeightStraight()));
			explanation.Add(GetPercentString("sex_appeal_gay", GetSayYesWeightGay()));

			explanation.RemoveAll(delegate (string e) { return e == string.Empty; });

			string result = string.Empty;

			if(explanation.Count > 0)
			{
				result = Localizer.LookUp("trait_weight_say_yes_header") + "\n";

				for(int i = 0; i < explanation.Count; i++)
				{
					result += explanation[i];

					if(i < explanation.Count - 1)
					{
						result += "\n";
					}
				}
			}

			return result;
		}

		protected virtual float GetSexAppealGeneral()
		{
			return 0f;
		}

		protected virtual float GetSexAppealStraight()
		{
			return 0f;
		}

		protected virtual float GetSexAppealGay()
		{
			return 0f;
		}

		/// <summary>
		/// Same composition as GetSayYesWeight, but it compares a given gender with the child's own
		/// gender.
		/// </summary>
		public float GetSexAppeal(Gender gender)
		{
			float sexAppealOut = GetSexAppealGeneral();

			if(gender == child.gender)
			{
				sexAppealOut += GetSexAppealGay();
			}
			else
			{
				sexAppealOut += GetSexAppealStraight();
			}

			return sexAppealOut;
		}

		private string GetSexAppealExplanation()
		{
			List<string> explanation = new List<string>();

			explanation.Add(GetPercentString("sex_appeal_general", GetSexAppealGeneral()));
			explanation.Add(GetPercentString("sex_appeal_straight", GetSexAppealStraight()));
			explanation.Add(GetPercentString("sex_appeal_gay", GetSexAppealGay()));

			explanation.RemoveAll(delegate (string e) { return e == string.Empty; });

			string result = string.Empty;

			if (explanation.Count > 0)
			{
				result = Localizer.LookUp("trait_weight_sex_appeal_header") + "\n";

				for (int i = 0; i < explanation.Count; i++)
				{
					result += explanation[i];

					if (i < explanation.Count - 1)
					{
						result += "\n";
					}
				}
			}

			return result;
		}

		public virtual float GetDefaultFriendWeight()
		{
			return 0f;
		}

		public virtual Dictionary<ChildAttributeType, float> GetFriendWeightsByAttribute()
		{
			return new Dictionary<ChildAttributeType, float>();
		}

		/// <summary>
		/// Starts with the default acceptance line, then adds the header before the first
		/// per-attribute line. The label key is the lowercase enum name plus "_name". For
		/// GayAttribute this gives the header, then gay and queer at 20% each, all under the friend
		/// heading.
		/// </summary>
		public string GetFriendedExplanation()
		{
			string exp = GetPercentString("friend_accept_default", GetDefaultFriendWeight());
			Dictionary<ChildAttributeType, float> weightsByAttribute = GetFriendWeightsByAttribute();
			bool addedHeader = false;

			foreach (ChildAttributeType attributeType in weightsByAttribute.Keys)
			{
				if(exp != string.Empty)
				{
					exp += "\n";
				}

				if(!addedHeader)
				{
					exp = exp + GetAcceptHeader() + "\n";
					addedHeader = true;
				}

				exp += Localizer.LookUp(attributeType.ToString().ToLower() + "_name") + ": " + Util.GetStringFromInt((int)(weightsByAttribute[attributeType] * 100)) + "%";
			}

			if(exp != string.Empty)
			{
				exp = Localizer.LookUp("child_attributes_friend") + "\n" + exp;
			}

			return exp;
		}

		protected virtual string GetAcceptHeader()
		{
			return Localizer.LookUp("friend_accept_their");
		}

		/// <summary>
		/// Hooks that attach or detach trait side effects such as event handlers. The base versions
		/// do nothing.
		/// </summary>
		public virtual void AddMisc(Student student)
		{

		}

		public virtual void RemoveMisc()
		{

		}

		/// <summary>
		/// Two attributes count as equal when their attribute types match. Subclasses may narrow
		/// this further.
		/// </summary>
		public virtual bool Equals(ChildAttribute at1, ChildAttribute at2)
		{
			return at1.attributeType.Equals(at2.attributeType);
		}

		public int GetHashCode(ChildAttribute attribute)
		{
			return base.GetHashCode();
		}

		//----------save/load----------
		public void Save()
		{
			if (_student == null)
			{
				Debug.LogError("student is null in " + GetType().ToString());
			}
			// The tag combines the owner's id, the full runtime type name and uniqueID, for
			// example child_4_attributeType_ChildAttributes.HighPoly_12.
			ES2.Save(this, Util.saveFile + "?tag=child_" + _student.uniqueID + "_attributeType_" + GetType().ToString() + "_" + uniqueID);
		}

		/// <summary>
		/// Field order must match Read exactly: id, time as a binary long, owner id, and then any
		/// subclass fields after these.
		/// </summary>
		public virtual void Write(ES2Writer writer)
		{
			writer.Write(uniqueID);
			writer.Write(time.ToBinary());
			writer.Write(_student.uniqueID);
		}

		public virtual void Read(ES2Reader reader)
		{
			uniqueID = reader.Read<int>();
			time = DateTime.FromBinary(reader.Read<long>());
			studentID = reader.Read<int>();

			// Read rebuilds selection weights here because the parameterless constructor did not
			// create them.
			selectionWeights = GetSelectionWeights();
		}

		/// <summary>
		/// Must run after Read, because it resolves the owner from studentID through
		/// StudentManager.
		/// </summary>
		public virtual void SecondPass()
		{
			_student = StudentManager.instance.StudentByID(studentID);
		}

		/// <summary>
		/// Base traits are permanent. Overrides can report true.
		/// </summary>
		public virtual bool IsTemporary()
		{
			return false;
		}
	}

	/// <summary>
	/// Applies -5 to every subject, lowers being-teased by 1, and carries instrument and band name
	/// strings that are saved after the base fields.
	/// </summary>
	public class InABandAttribute : ChildAttribute
	{
		//This child is in a band.

		string instrument;
		string bandName;

		public InABandAttribute(Student student, string instrument, string bandName) : base(student)
		{
			this.instrument = instrument;
			this.bandName = bandName;
		}

		public InABandAttribute()
		{

		}

		/// <summary>
		/// Both the name and the history pass instrument and then bandName as localization values,
		/// in that order.
		/// </summary>
		public override string getName()
		{
			string st = "in_a_band_name";

			var values = new List<string>()
			{
				instrument, bandName,
			};

			return Localizer.LookUp(st, values);
		}

		public override int getTeaseeWeight()
		{
			return -1;
		}

		public override int getTeaserWeight()
		{
			return 0;
		}

		protected override int getBasicGradesModifier()
		{
			return -5;
		}

		protected override string GetInitHistory(Student student)
		{
			string st = "in_a_band_history";

			var values = new List<string>()
			{
				instrument, bandName,
			};

			return Localizer.LookUp(st, values);
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.InABand;
		}

		public override void Write(ES2Writer writer)
		{
			base.Write(writer);
			writer.Write(instrument);
			writer.Write(bandName);
		}

		public override void Read(ES2Reader reader)
		{
			base.Read(reader);
			instrument = reader.Read<string>();
			bandName = reader.Read<string>();
		}
	}

	/// <summary>
	/// Adds +5 in one chosen subject on top of the uniform base table, and favors GetAnA quests
	/// over FormABand.
	/// </summary>
	public class ProudOfGradesAttribute : ChildAttribute
	{
		public SubjectType subject;

		public ProudOfGradesAttribute(SubjectType subject,Student student) : base(student)
		{
			this.subject = subject;
			// The subject is assigned only after the base constructor has built the table, so the
			// +5 has to be applied here rather than in SetGradeModifiers.
			LateSetGradeModifiers();
		}

		/// <summary>
		/// Here subject still holds the enum default. Read later rebuilds the table and reapplies
		/// the +5 to the subject it loads.
		/// </summary>
		public ProudOfGradesAttribute() 
		{
			LateSetGradeModifiers();
		}

		protected override void LateSetGradeModifiers()
		{
			_gradesPerSubject[subject] = 5;
		}

		public override string getName()
		{
			string st = "proud_of_grades_name";

			var values = new List<string>()
			{
				SubjectManager.instance.subjectsDict[subject].getColoredName()
			};

			return Localizer.LookUp(st, values);
		}

		public override int getTeaseeWeight()
		{
			return 0;
		}

		public override int getTeaserWeight()
		{
			return 0;
		}

		protected override string GetInitHistory(Student student)
		{
			string st = "proud_of_grades_history";

			var values = new List<string>()
			{
				SubjectManager.instance.subjectsDict[subject].getColoredName()
			};

			return Localizer.LookUp(st, values);
		}

		/// <summary>
		/// The cast relies on attribute type ProudOfGrades coming only from this class. Two
		/// instances are equal only when their subjects also match.
		/// </summary>
		public override bool Equals(ChildAttribute at1, ChildAttribute at2)
		{
			if (base.Equals(at1, at2))
			{
				var proc1 = (ProudOfGradesAttribute)at1;
				var proc2 = (ProudOfGradesAttribute)at2;
				return proc1.subject == proc2.subject;
			}
			else
			{
				return false;
			}
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.ProudOfGrades;
		}

		public override void Write(ES2Writer writer)
		{
			base.Write(writer);
			writer.Write(subject);
		}

		public override void Read(ES2Reader reader)
		{
			base.Read(reader);
			subject = reader.Read<SubjectType>();
			// Rebuilds the table before reapplying, so the +5 from the constructor's default
			// subject does not remain.
			SetGradeModifiers();
			LateSetGradeModifiers();
		}

		protected override Dictionary<Type, int> GetSelectionWeights()
		{
			return new Dictionary<Type, int>()
			{
				{ typeof(FormABand), -1},
				{typeof(GetAnA), 3},

			};
		}
	}

	/// <summary>
	/// Raises every grade by 5, makes being teased five times more likely, accepts friends at 30%
	/// by default, and costs humanity whenever an earthquake event fires.
	/// </summary>
	public class NoFriendsAttribute : ChildAttribute
	{
		private const int humanityDelta = -10;

		public NoFriendsAttribute(Student student) : base(student)
		{

		}

		public NoFriendsAttribute()
		{

		}

		/// <summary>
		/// Subscribes to the shared earthquake delegate. Each call adds another subscription, so
		/// AddMisc and RemoveMisc need to be paired one-to-one.
		/// </summary>
		public override void AddMisc(Student student)
		{
			Dictionary<SchoolEventType, Action<SchoolEvent>> eventMap = SchoolEvent.EventActionMap;
			eventMap[SchoolEventType.Earthquake] += LoseHumanity;
		}

		public override void RemoveMisc()
		{
			Dictionary<SchoolEventType, Action<SchoolEvent>> eventMap = SchoolEvent.EventActionMap;
			eventMap[SchoolEventType.Earthquake] -= LoseHumanity;
		}

		public override string getName()
		{
			return Localizer.LookUp("no_friends_name");
		}

		public override int getTeaseeWeight()
		{
			return 5;
		}

		public override int getTeaserWeight()
		{
			return -1;
		}

		protected override int getBasicGradesModifier()
		{
			return 5;
		}

		/// <summary>
		/// Always appends the humanity line beneath the uniform +5 grade text.
		/// </summary>
		protected override string GetMajorExplanation()
		{
			return base.GetMajorExplanation() + "\n" + Localizer.LookUp("no_friends_humanity", new List<string>() { humanityDelta.ToString() });
		}

		protected override string GetInitHistory(Student student)
		{
			return Localizer.LookUp("no_friends_history");
		}

		/// <summary>
		/// Skips the change when the owner is null or its GameObject is inactive. Otherwise
		/// humanPoints drops by 10 on each event.
		/// </summary>
		private void LoseHumanity(SchoolEvent e)
		{
			if (student != null && student.gameObject.activeSelf)
			{
				student.humanPoints += humanityDelta;
			}
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.NoFriends;
		}

		public override float GetDefaultFriendWeight()
		{
			return 0.3f;
		}

		protected override Dictionary<Type, int> GetSelectionWeights()
		{
			return new Dictionary<Type, int>()
			{
				{typeof(NewFriend), 5},
				{typeof(CheatOnTest), -2}
			};
		}
	}

	/// <summary>
	/// Gives +10 in every subject and adds a fixed miscellaneous line to the tooltip.
	/// </summary>
	public class HighPoly : ChildAttribute
	{
		public HighPoly() { }

		public HighPoly(Student student) : base(student) { }

		public override string getName()
		{
			return Localizer.LookUp("high_poly_name");
		}

		public override int getTeaseeWeight()
		{
			return 0;
		}

		public override int getTeaserWeight()
		{
			return 0;
		}

		protected override int getBasicGradesModifier()
		{
			return 10;
		}

		protected override string getOtherExplanation()
		{
			return Localizer.LookUp("high_poly_other");
		}

		protected override string GetInitHistory(Student student)
		{
			return Localizer.LookUp("high_poly_history");
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.HighPoly;
		}
	}

	/// <summary>
	/// Base for physical traits: zero teasing by default and no init history. Each subclass also
	/// supplies a localization stem and a good-or-bad flag.
	/// </summary>
	public abstract class ChildFruitbolAttribute : ChildPersonalAttribute
	{
		public ChildFruitbolAttribute(Student student) : base(student) { }

		public ChildFruitbolAttribute() { }

		protected abstract string GetLookUp();

		protected abstract bool IsGood();

		private string GetFruitbolInfo()
		{
			return Localizer.LookUp(GetLookUp() + "_fruitbol");
		}

		protected virtual string GetOther()
		{
			return string.Empty;
		}

		/// <summary>
		/// Sealed so that subclasses extend through GetOther. The stem plus "_fruitbol" text is
		/// appended, colored by IsGood, only when the current scenario allows a gym coach.
		/// </summary>
		protected sealed override string getOtherExplanation()
		{
			if (Scenario.ScenarioManager.currentScenario.AllowGymCoach())
			{
				return Util.CombineStrings(GetOther(), ColorManager.ColorSomeWords(GetFruitbolInfo(), GetColor()));
			}
			else
			{
				return GetOther();
			}
		}

		public override int getTeaseeWeight()
		{
			return 0;
		}

		public override int getTeaserWeight()
		{
			return 0;
		}

		private Color GetColor()
		{
			return IsGood() ? ColorManager.Green : ColorManager.RedLight;
		}
	}

	// People who are strong
	public class StrongAttribute : ChildFruitbolAttribute
	{
		/// <summary>
		/// Boys with this trait tease more and are teased less; girls only tease slightly more.
		/// </summary>
		public StrongAttribute(Child child) : base(child) { }

		public StrongAttribute() { }

		private Gender gender
		{
			get
			{
				return child.gender;
			}
		}

		public override string getName()
		{
			return Localizer.LookUp("strong_name");
		}

		public override int getTeaseeWeight()
		{
			int weight = gender.Equals(Gender.m) ? -2 : 0;
			return weight;
		}

		public override int getTeaserWeight()
		{
			int weight = gender.Equals(Gender.m) ? 3 : 1;
			return weight;
		}

		/// <summary>
		/// Returns -1 if the child already has the opposite Weak trait, otherwise 0.15. The other
		/// physical pairs (Slow/Fast, Agile/Clumsy) use the same pattern.
		/// </summary>
		public override float getSelectionWeight()
		{
			if (child.hasAttributeType(ChildAttributeType.Weak))
			{
				return -1f;
			}

			return 0.15f;
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Strong;
		}

		protected override string GetLookUp()
		{
			return "strong";
		}

		protected override bool IsGood()
		{
			return true;
		}
	}

	// People who are weak
	public class WeakAttribute : ChildFruitbolAttribute
	{
		/// <summary>
		/// The opposite of StrongAttribute: it raises being teased for all children and, for boys,
		/// strongly lowers teasing.
		/// </summary>
		public WeakAttribute(Child child) : base(child) { }

		public WeakAttribute() { }

		private Gender gender
		{
			get
			{
				return child.gender;
			}
		}

		public override string getName()
		{
			return Localizer.LookUp("weak_name");
		}

		public override int getTeaseeWeight()
		{
			int weight = gender.Equals(Gender.m) ? 2 : 1;
			return weight;
		}

		public override int getTeaserWeight()
		{
			int weight = gender.Equals(Gender.m) ? -4 : 0;
			return weight;
		}

		public override float getSelectionWeight()
		{
			if (child.hasAttributeType(ChildAttributeType.Strong))
			{
				return -1f;
			}

			return 0.15f;
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Weak;
		}

		protected override string GetLookUp()
		{
			return "weak";
		}

		protected override bool IsGood()
		{
			return false;
		}
	}

	// People who are slow
	public class SlowAttribute : ChildFruitbolAttribute
	{
		/// <summary>
		/// Bad physical trait with an extra miscellaneous line, excluded by Fast.
		/// </summary>
		public SlowAttribute(Child child) : base(child) { }

		public SlowAttribute() { }

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Slow;
		}

		public override string getName()
		{
			return Localizer.LookUp("slow_name");
		}

		protected override string GetOther()
		{
			return Localizer.LookUp("slow_other");
		}

		protected override string GetLookUp()
		{
			return "slow";
		}

		public override float getSelectionWeight()
		{
			if (child.hasAttributeType(ChildAttributeType.Fast))
			{
				return -1f;
			}

			return 0.15f;
		}

		protected override bool IsGood()
		{
			return false;
		}
	}

	// People who are fast
	public class FastAttribute : ChildFruitbolAttribute
	{
		/// <summary>
		/// Good physical trait with an extra miscellaneous line, excluded by Slow.
		/// </summary>
		public FastAttribute(Child child) : base(child) { }

		public FastAttribute() { }

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Fast;
		}

		public override string getName()
		{
			return Localizer.LookUp("fast_name");
		}

		protected override string GetOther()
		{
			return Localizer.LookUp("fast_other");
		}

		protected override string GetLookUp()
		{
			return "fast";
		}

		public override float getSelectionWeight()
		{
			if (child.hasAttributeType(ChildAttributeType.Slow))
			{
				return -1f;
			}

			return 0.15f;
		}

		protected override bool IsGood()
		{
			return true;
		}
	}

	// People with Agile personality
	public class AgileAttribute : ChildFruitbolAttribute
	{
		/// <summary>
		/// Good physical trait with only the fruitbol line, excluded by Clumsy.
		/// </summary>
		public AgileAttribute(Child child) : base(child) { }

		public AgileAttribute() { }

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Agile;
		}

		public override string getName()
		{
			return Localizer.LookUp("agile_name");
		}

		protected override string GetLookUp()
		{
			return "agile";
		}

		protected override bool IsGood()
		{
			return true;
		}

		public override float getSelectionWeight()
		{
			if (child.hasAttributeType(ChildAttributeType.Clumsy))
			{
				return -1f;
			}

			return 0.15f;
		}
	}

	// People with Clumsy personality
	public class ClumsyAttribute : ChildFruitbolAttribute
	{
		/// <summary>
		/// Bad physical trait with only the fruitbol line, excluded by Agile.
		/// </summary>
		public ClumsyAttribute(Child child) : base(child) { }

		public ClumsyAttribute() { }

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Clumsy;
		}

		public override string getName()
		{
			return Localizer.LookUp("clumsy_name");
		}

		protected override string GetLookUp()
		{
			return "clumsy";
		}

		protected override bool IsGood()
		{
			return false;
		}

		public override float getSelectionWeight()
		{
			if (child.hasAttributeType(ChildAttributeType.Agile))
			{
				return -1f;
			}

			return 0.15f;
		}
	}
	
	/// <summary>
	/// Teasing others is fixed at 0 and the init history is always empty; subclasses set the rest.
	/// </summary>
	public abstract class ChildOrientationAttribute : ChildAttribute
	{
		public ChildOrientationAttribute(Child child) : base(child) { }

		public ChildOrientationAttribute() { }

		public abstract float getSelectionWeight();

		public sealed override int getTeaserWeight()
		{
			return 0;
		}

		protected sealed override string GetInitHistory(Student student)
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Has a selection weight of 1. The -999 same-gender say-yes weight is kept out of the tooltip
	/// by GetPercentString.
	/// </summary>
	public class StraightAttribute : ChildOrientationAttribute
	{
		//Straight children only want to go out with the opposite sex.

		public StraightAttribute(Child child) : base(child) { }

		public StraightAttribute() { }

		public override string getName()
		{
			return Localizer.LookUp("straight_name");
		}

		public override int getTeaseeWeight()
		{
			return 0;
		}

		/// <summary>
		/// Names the other gender for boys and girls alike.
		/// </summary>
		protected override string getOtherExplanation()
		{
			string who = child.gender.Equals(Gender.m) ? Localizer.LookUp("girls") : Localizer.LookUp("boys");

			return Localizer.LookUp("orientation_other", new List<string>() {who});
		}

		public override float getSelectionWeight()
		{
			return 1f;
		}

		protected override float GetSayYesWeightGay()
		{
			return -999f;
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Straight;
		}
	}

	/// <summary>
	/// Has a selection weight of 0.05 and a being-teased weight of 3. It blocks the other gender
	/// with -999, and accepts friends who are Gay or Queer at 20% each.
	/// </summary>
	public class GayAttribute : ChildOrientationAttribute
	{
		//Gay children only want to go out with the same sex.

		public GayAttribute(Child child) : base(child) { }

		public GayAttribute() { }

		public override string getName()
		{
			return Localizer.LookUp("gay_name");
		}

		public override int getTeaseeWeight()
		{
			return 3;
		}

		protected override string getOtherExplanation()
		{
			// Names the child's own gender, the reverse of StraightAttribute.
			string who = child.gender.Equals(Gender.m) ? Localizer.LookUp("boys") : Localizer.LookUp("girls");

			return Localizer.LookUp("orientation_other", new List<string>() { who });
		}

		public override float getSelectionWeight()
		{
			return 0.05f;
		}

		protected override float GetSayYesWeightStraight()
		{
			return -999f;
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Gay;
		}

		public override Dictionary<ChildAttributeType, float> GetFriendWeightsByAttribute()
		{
			return new Dictionary<ChildAttributeType, float>()
			{
				{ChildAttributeType.Gay, 0.2f},
				{ChildAttributeType.Queer, 0.2f},
			};
		}
	}

	/// <summary>
	/// Has no say-yes penalty for either gender and shares GayAttribute's selection weight, teasing
	/// weight and friend weights.
	/// </summary>
	public class QueerAttribute : ChildOrientationAttribute
	{
		//Queer children are able to go out with the same sex or with the opposite sex.

		public QueerAttribute(Child child) : base(child) { }

		public QueerAttribute() { }

		public override string getName()
		{
			return Localizer.LookUp("queer_name");
		}

		public override int getTeaseeWeight()
		{
			return 3;
		}

		protected override string getOtherExplanation()
		{
			return Localizer.LookUp("queer_other");
		}

		public override float getSelectionWeight()
		{
			return 0.05f;
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Queer;
		}

		public override Dictionary<ChildAttributeType, float> GetFriendWeightsByAttribute()
		{
			return new Dictionary<ChildAttributeType, float>()
			{
				{ChildAttributeType.Gay, 0.2f},
				{ChildAttributeType.Queer, 0.2f},
			};
		}
	}

	/// <summary>
	/// Traits with a selection weight and no init history. It also offers helpers for the current
	/// lesson's subject and for subject-specific grade text.
	/// </summary>
	public abstract class ChildPersonalAttribute : ChildAttribute
	{
		public ChildPersonalAttribute(Student student) : base(student) { }

		public ChildPersonalAttribute() { }

		public abstract float getSelectionWeight();

		/// <summary>
		/// Returns null when there is no current time block or the child's schedule does not
		/// contain it. Otherwise it returns the current teacher's subject.
		/// </summary>
		protected Subject getSubject()
		{
			Block currentBlock;

			if (!TimeManager.instance.getCurrentBlock(out currentBlock))
			{
				return null;
			}

			if (child.GetSchedule().ContainsKey(currentBlock))
			{
				return child.currentTeacher.subject;
			}

			return null;
		}

		protected sealed override string GetInitHistory(Student student)
		{
			return string.Empty;
		}

		/// <summary>
		/// Builds a bold green "+modifier" with the symbol for the |G| key, followed by localized
		/// text listing the subjects' colored names. It uses the singular key for exactly one
		/// subject and the plural key otherwise.
		/// </summary>
		protected string SubjectSpecificGrades(int modifier, List<Subject> subjects)
		{
			string grades = "+" + modifier.ToString() + " " + Localizer.unicode["|G|"];

			grades = ColorManager.ColorSomeWords(grades, ColorManager.Green);
			grades = "[b]" + grades + "[/b]";

			string specification = subjects.Count == 1 ? "specification" : "specification_2";

			string spec = Localizer.LookUp(specification, subjects.Select(delegate(Subject s) { return s.getColoredName(); }).ToList());

			return grades + " " + spec;
		}
	}
}
