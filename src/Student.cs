/*
 * Runs one student in the school simulation. It keeps today's and the previous day's grades per
 * subject, baseline aptitudes, social and other attributes, a history log, and humanity points
 * clamped to 0–100. Lessons reach getCastUpon, which turns a spell effect into a grade and a
 * humanity change. Each humanity change can trigger a morph, in which BuildNewAspect copies state
 * into a replacement object and swaps it into desks, buses and the student list. OnSchoolOpen
 * rolls grades over each day. Sit, Unseat and the current seat control movement, because Update
 * skips base movement while seated.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using ChildAttributes;
using Scenario;

public abstract class Student : SchoolAgent
{
    public const int unenrolledHumanity = 25;

    public Transform head;

    // Attributes
    public Gender gender;

    /// <summary>
    /// Today's grades, keyed by subject. getCastUpon and AutoFail fill them, with at most one entry
    /// per subject. OnSchoolOpen moves them to oldGrades and clears them.
    /// </summary>
    public Dictionary<SubjectType, GradeData> grades = new Dictionary<SubjectType, GradeData>();

    /// <summary>
    /// Previous day's grades, filled only by OnSchoolOpen or Load.
    /// </summary>
    public Dictionary<SubjectType, GradeData> oldGrades = new Dictionary<SubjectType, GradeData>();

    /// <summary>
    /// These are the student's base grades. Every time they receive a grade, they will receive an amount close 
    /// to this depending on the subject they are being taught in and the teacher who teaches it.
    /// </summary>
    protected Dictionary<SubjectType, int> _baselineAptitudes = new Dictionary<SubjectType, int>();

    /// <summary>
    /// Returns the live dictionary, so changes made by callers change this student's aptitudes.
    /// </summary>
    public Dictionary<SubjectType, int> baselineAptitudes
    {
        get { return _baselineAptitudes; }
    }

    protected HashSet<ChildAttribute> _attributes = new HashSet<ChildAttribute>();

    public HashSet<ChildAttribute> attributes
    {
        get { return _attributes; }
    }

    /// <summary>
    /// Old grade minus new grade for each subject that has both. For example, 80 yesterday and 72
    /// today gives 8, so a positive value means a drop. Subjects missing from either day are left
    /// out.
    /// </summary>
    public Dictionary<SubjectType, float> dailyDeltas
    {
        get
        {
            var d = new Dictionary<SubjectType, float>();
            foreach (var sub in SubjectManager.instance.subjects)
            {
                if (grades.ContainsKey(sub.subjectType) && oldGrades.ContainsKey(sub.subjectType))
                {
                    d.Add(sub.subjectType, oldGrades[sub.subjectType].grade - grades[sub.subjectType].grade);
                }
            }

            return d;
        }
    }

    /// <summary>
    /// A non-null value means the student is sitting. Sit sets it and Unseat clears it.
    /// </summary>
    private Transform _currentSeat;

    /// <summary>
    /// Block-to-classroom map of classes failed today through AutoFail. OnSchoolOpen clears it, and
    /// it is saved as room IDs.
    /// </summary>
    private Dictionary<Block, Classroom> _failedClasses = new Dictionary<Block, Classroom>();

    public Name myName;

    /// <summary>
    /// Get classes this student failed
    /// </summary>
    public Dictionary<Block, Classroom> failedClasses
    {
        get { return _failedClasses; }
    }

    /// <summary>
    /// Any gender other than f or m uses the "they" key. The same fallback applies to the two
    /// pronoun properties below.
    /// </summary>
    public string pronoun
    {
        get
        {
            switch (gender)
            {
                case Gender.f:
                    return Localizer.LookUp("pronoun_she");
                case Gender.m:
                    return Localizer.LookUp("pronoun_he");
                default:
                    return Localizer.LookUp("pronoun_they");
            }
        }
    }

    public string possessivePronoun
    {
        get
        {
            switch (gender)
            {
                case Gender.f:
                    return Localizer.LookUp("pronoun_her");
                case Gender.m:
                    return Localizer.LookUp("pronoun_his");
                default:
                    return Localizer.LookUp("pronoun_their");
            }
        }
    }

    /// <summary>
    /// Object form of the pronoun. For f it uses the same "pronoun_her" key as possessivePronoun.
    /// </summary>
    public string personalPronoun
    {
        get
        {
            switch (gender)
            {
                case Gender.f:
                    return Localizer.LookUp("pronoun_her");
                case Gender.m:
                    return Localizer.LookUp("pronoun_him");
                default:
                    return Localizer.LookUp("pronoun_them");
            }
        }
    }

    /// <summary>
    /// Raised only when AddAttribute actually inserts an attribute.
    /// </summary>
    public event Action<Student> AddAttributeEvent;

    public event Action RemoveAttributeEvent;

    public event Action OnCastUpon;

    protected List<string> _history = new List<string>();

    public List<string> history
    {
        get { return _history; }
    }

    private int _humanPoints;

    public event Action OnHumanity;
    public Transform currentSeat => _currentSeat;

    /// <summary>
    /// Searches every cafeteria seat on each call and returns null when the student is not seated
    /// there.
    /// </summary>
    public CafeteriaSeat currentCafeteriaSeat
    {
        get
        {
            return SchoolRoomManager.instance.cafeteria.seats.FirstOrDefault(s =>
                s.student != null && s.student.Equals(this));
        }
    }

    /// <summary>
    /// Every assignment goes through this setter, so += elsewhere also clamps and can morph. For
    /// example, 95 + 15 stores 100, and 10 − 20 stores 0.
    /// </summary>
    public int humanPoints
    {
        get { return _humanPoints; }
        set
        {
            _humanPoints = value;
            if (_humanPoints > 100)
            {
                _humanPoints = 100;
            }
            else if (_humanPoints < 0)
            {
                _humanPoints = 0;
            }

            // A student already removed from the list is never morphed again, even if its setter
            // runs later.
            var hasBeenDestroyed = !StudentManager.instance.students.Contains(this);

            // When a morph happens, OnHumanity is not raised. Morph runs while this student is
            // still in the list and on buses, and afterwards it is removed from the list and from
            // every bus manifest and passenger list.
            if (IsMorph() && !hasBeenDestroyed)
            {
                Morph();
                gameObject.SetActive(false);
                StudentManager.instance.students.Remove(this);
                // assassinate all children to prevent duplicates
                foreach (var bus in BusManager.instance.buses)
                {
                    bus.manifest.Remove(this);
                    bus.passengers.Remove(this);
                }
            }
            else if (OnHumanity != null)
            {
                OnHumanity();
            }
        }
    }

    /// <summary>
    /// Requires a desk for the current event's block. With no desk, GetDesk returns null and
    /// reading classroom throws.
    /// </summary>
    public Teacher currentTeacher
    {
        get
        {
            var b = (Block) EventICareAboutNow();

            return GetDesk(b).classroom.teacher;
        }
    }

    /// <summary>
    /// Subclass hook that getCastUpon calls after supplies and attribute modifiers, letting the
    /// teacher's quest adjust grade and humanity.
    /// </summary>
    protected abstract void modifyCastUponByQuest(ref int grade, ref int humanity, Teacher teacher);

    protected abstract void modifyCastUponByAttributes(ref int grade, ref int humanity, Subject subject);

    /// <summary>
    /// Checked on every humanPoints assignment.
    /// </summary>
    protected abstract bool IsMorph();

    public abstract void Morph();

    /// <summary>
    /// Sit() passes null here when the student has no desk for the block.
    /// </summary>
    protected abstract Transform GetDeskSeat(Desk d);

    public abstract void SetRandomAttributes();

    /// <summary>
    /// Gives each new student a generated name and mirrors it to the GameObject name. SetName and
    /// Load may replace it later.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        myName = NameGenerator.generate();
        name = myName.ToString();
    }

    /// <summary>
    /// The copy must happen before grades is cleared. oldGrades is cleared first so that Add cannot
    /// hit an existing key.
    /// </summary>
    public virtual void OnSchoolOpen(SchoolEvent e)
    {
        oldGrades.Clear();
        foreach (var key in grades.Keys)
        {
            oldGrades.Add(key, grades[key]);
        }

        grades.Clear();
        _failedClasses.Clear();
    }

    /// <summary>
    /// Gives each subject an aptitude drawn around 70 and truncated to int. Dictionary.Add throws
    /// for a subject that already has one, so this runs once per student.
    /// </summary>
    public void SetRandomAptitudes()
    {
        foreach (var subject in SubjectManager.instance.subjects)
        {
            var a = (int)UnityEngine.Extensions.GaussianRandom(70, 5);
            _baselineAptitudes.Add(subject.subjectType, a);
        }
    }

    /// <summary>
    /// Puts newAspect into this student's slot for block b. GetDesk matches by uniqueID, so it
    /// still finds the desk once both objects share the same ID.
    /// </summary>
    protected void MorphDesk(Student newAspect, Block b)
    {
        var desk = GetDesk(b);

        if (desk == null)
        {
            return;
        }

        desk.students[b] = newAspect;
    }

    /// <summary>
    /// History, aptitudes and grades are handed over as the same list and dictionary objects, so
    /// both aspects share them. The new aspect starts with no attributes.
    /// </summary>
    protected void BuildNewAspect(Student student)
    {
        // transfer member variables
        student.myName = myName;
        student.name = student.myName.ToString();
        // Runs the new aspect's own setter, including its clamp, morph check and OnHumanity event.
        student.humanPoints = humanPoints;
        student._attributes = new HashSet<ChildAttribute>();
        student._history = history;
        student.gender = gender;
        student._baselineAptitudes = _baselineAptitudes;
        student.grades = grades;
        // if in school, should be able to rely on destroy, but in new game menu, this doesn't get destroyed,
        // and the newStudent spawns on top of the actual student. Need to specify that this student is on top of this older student
        student.transform.position = transform.position;
        // Must be copied before the desk swap, because MorphDesk finds desks by uniqueID.
        student.uniqueID = uniqueID;

        // swap out desk
        MorphDesk(student, Block.A);
        MorphDesk(student, Block.B);
        MorphDesk(student, Block.C);
        MorphDesk(student, Block.D);
        MorphDesk(student, Block.E);

        // swap on bus
        foreach (var bus in BusManager.instance.buses)
        {
            if (bus.manifest.Contains(this))
            {
                bus.manifest.Remove(this);
                bus.manifest.Add(student);
            }

            if (bus.passengers.Contains(this))
            {
                bus.passengers.Remove(this);
                bus.passengers.Add(student);
            }
        }

        // swap as friend
        foreach (var s in StudentManager.instance.students)
        {
            // Other students drop any social attribute aimed at this object. This filters the set
            // directly, so no RemoveMisc or RemoveAttributeEvent runs, unlike CullSocialNetwork
            // and DoRemove.
            s._attributes = new HashSet<ChildAttribute>(
                s._attributes.Where(a => !(a is ChildSocialAttribute) || !((ChildSocialAttribute) a).other.Equals(this)));
        }

        // finally...
        StudentManager.instance.students.Remove(this);
        // After the old aspect leaves the list, any quest that no longer reports itself valid is
        // cleared.
        foreach (var b in StudentManager.instance.children)
        {
            if (b.quest != null && !b.quest.IsStillValid())
            {
                b.quest = null;
            }
        }
    }

    public void AddToHistory(string hist)
    {
        // Prefixes the entry with the in-game time: abbreviated weekday, month, day and 12-hour
        // time without AM/PM, in gray, then a newline and the text.
        var date = TimeManager.instance.scaledRealTime.ToString("ddd, MMM d h:mm");
        date = ColorManager.ColorSomeWords(date, Color.gray);
        var text = date + "\n" + hist;
        _history.Add(text);
    }

    public bool IsEnrolledIn(SubjectType subject)
    {
        // Scans block indices 0 to GetNumBlocks()−1 and returns true at the first desk whose
        // classroom teaches the subject.
        for (var i = 0; i < ScenarioManager.currentScenario.GetNumBlocks(); ++i)
        {
            var desk = GetDesk((Block) i);
            if (desk != null && desk.classroom.subject.subjectType == subject)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True only when every scenario block has a desk. With zero blocks it returns true.
    /// </summary>
    public bool IsEnrolledInAllSubjects()
    {
        for (var i = 0; i < ScenarioManager.currentScenario.GetNumBlocks(); ++i)
        {
            var desk = GetDesk((Block) i);

            if (desk == null)
            {
                return false;
            }
        }

        return true;
    }

    public string LastCommaFirst()
    {
        return myName.last + ", " + myName.first;
    }

    /// <summary>
    /// Defaults to "Last, First" and can be overridden.
    /// </summary>
    public virtual string GetLedgerName()
    {
        return LastCommaFirst();
    }

    /// <summary>
    /// Linear search over all desks, matching by uniqueID rather than by reference. Returns null
    /// when no desk holds this student in block b.
    /// </summary>
    public Desk GetDesk(Block b)
    {
        return DeskManager.instance.desks
            .FirstOrDefault(d => d.students[b] != null && d.students[b].uniqueID == uniqueID);
    }

    /// <summary>
    /// Walks every Block enum value, whereas IsEnrolledIn walks only the scenario's block count.
    /// Blocks without a desk are left out.
    /// </summary>
    public override Dictionary<Block, Classroom> GetSchedule()
    {
        Dictionary<Block, Classroom> d = new Dictionary<Block, Classroom>();
        foreach (Block b in Enum.GetValues(typeof(Block)))
        {
            var desk = GetDesk(b);
            if (desk != null)
            {
                d.Add(b, desk.classroom);
            }
        }

        return d;
    }

    public string DebugSchedule()
    {
        Dictionary<Block, Classroom> sched = GetSchedule();

        string debugMessage = getName();

        foreach (Block b in sched.Keys)
        {
            debugMessage += "\n" + b.ToString() + " " + sched[b].subject.getName();
        }

        return debugMessage;
    }

    /// <summary>
    /// Get the integer grade of this student in a particular subject
    /// </summary>
    public int GetGradeInSubject(Subject subject)
    {
        if (grades.ContainsKey(subject.subjectType))
        {
            return grades[subject.subjectType].grade;
        }

        return 0;
    }

    /// <summary>
    /// Also counts a grade from the previous day.
    /// </summary>
    public bool HasAGradeIn(SubjectType subject)
    {
        return grades.ContainsKey(subject) || oldGrades.ContainsKey(subject);
    }

    /// <summary>
    /// Callback for when a student is unenrolled
    /// </summary>
    public void OnUnenrolled(bool skipped)
    {
        if (skipped)
        {
            AddToHistory(Localizer.LookUp("student_on_skip_class"));
        }
        else
        {
            AddToHistory(Localizer.LookUp("student_on_unenrolled"));
        }

        humanPoints += 15;
        if (TutorialManager.instance.OnUnenrolled != null)
        {
            TutorialManager.instance.OnUnenrolled();
        }
    }

    /// <summary>
    /// Returns true if the student has a grade in the subject of the class they're currently in,
    /// and that grade was not given in the current block by the current teacher
    /// </summary>
    public bool HasGradeInCurrentSubject()
    {
        var block = (Block) EventICareAboutNow();

        var desk = GetDesk(block);
        if (desk != null)
        {
            var currentSubject = desk.classroom.subject;

            var hasIt = grades.ContainsKey(currentSubject.subjectType);

            if (hasIt)
            {
                return !(grades[currentSubject.subjectType].block.Equals(block) &&
                         grades[currentSubject.subjectType].teacher.Equals(desk.classroom.teacher));
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Gets the student's current grade in <paramref name="subject"/>, or the one they used to have, or 0
    /// </summary>
    public float GetMostRecentGrade(Subject subject)
    {
        if (grades.ContainsKey(subject.subjectType))
        {
            return grades[subject.subjectType].grade;
        }

        return oldGrades.ContainsKey(subject.subjectType) ? oldGrades[subject.subjectType].grade : 0;
    }

    /// <summary>
    /// Shows "-" when there is no grade today, even if GetGradeInSubject would give 0.
    /// </summary>
    public string GetLetterGradeInSubject(Subject subject)
    {
        var g = GetGradeInSubject(subject);
        return !grades.ContainsKey(subject.subjectType) ? "-" : Util.GetLetterGrade(g);
    }

    /// <summary>
    /// Unseats first so that Update stops skipping movement.
    /// </summary>
    public override void Go(Vector3 pos)
    {
        if (IsSitting())
        {
            Unseat();
        }

        base.Go(pos);
    }

    /// <summary>
    /// Seated students skip base movement entirely, so they stay on their seat.
    /// </summary>
    protected override void Update()
    {
        if (IsSitting())
        {
            return;
        }

        base.Update();
    }

    /// <summary>
    /// Callback method with possible fiddling from equipment
    /// </summary>
    public SpellEffect getCastUpon(Teacher teacher, SpellEffect effect, Subject subject, Supplies.Supply[] supplies)
    {
        var humanity = effect.hp;
        var result = effect.gr;

        // The indexer throws if the subject has no baseline aptitude, so aptitudes must exist
        // first, from SetRandomAptitudes or Load.
        var debugthing = getName() + "Baseline: " + _baselineAptitudes[subject.subjectType] + " HP: " + humanity +
                         " GR: " + result;

        var testResult = getTestGrade(result, subject);
        debugthing += "\nunmodified grade: " + testResult;
        foreach (var supply in supplies)
        {
            if (supply == null)
            {
                continue;
            }

            supply.ModifyCastUpon(ref testResult, ref humanity, this);
        }

        debugthing += "\nSupply modifiers: grade: " + testResult + " hp: " + humanity;

        // Attribute modifiers receive the teacher's subject, not the subject parameter.
        modifyCastUponByAttributes(ref testResult, ref humanity, teacher.subject);
        modifyCastUponByQuest(ref testResult, ref humanity, teacher);
        debugthing += "\nWith attributes: grade: " + testResult;

        if (testResult > 100)
        {
            testResult = 100;
        }
        else if (testResult < 0)
        {
            testResult = 0;
        }

        // Humanity is applied before the grade is stored, and this assignment may trigger a morph.
        humanPoints += humanity;
        Block block;
        // A second grade in the same subject on the same day is logged and dropped, so the first
        // grade stands. The return value and OnCastUpon still reflect the new result.
        if (!grades.ContainsKey(subject.subjectType))
        {
            TimeManager.instance.getCurrentBlock(out block);
            grades.Add(subject.subjectType, new GradeData(subject.subjectType, testResult, (int) block, teacher));
        }
        else
        {
            Debug.LogError(getName() + " got a grade in " + subject.getName() + " with " + teacher.getName() +
                           " but already had that subject today.");
        }

        if (OnCastUpon != null)
        {
            OnCastUpon();
        }

        return new SpellEffect(humanity, testResult);
    }

    /// <summary>
    /// Casts a secret spell that automatically gives this student an F,
    /// for teachers specializing in death ono
    /// </summary>
    public SpellEffect AutoFail(Teacher teacher)
    {
        var subject = teacher.subject;

        var humanity = 15;
        humanPoints += humanity;
        var result = 0;

        Block block;
        TimeManager.instance.getCurrentBlock(out block);
        grades.Add(subject.subjectType, new GradeData(subject.subjectType, result, (int) block, teacher));
        FlyingTextManager.instance.GenericText(this, Localizer.LookUp("student_flying_text_fail").ToUpper(), Color.red);

        var classroom = currentTeacher.GetClassroom();
        _failedClasses.Add(block, classroom);

        return new SpellEffect(humanity, result);
    }

    /// <summary>
    /// Unclamped here. For example, 70 + (−12) gives 58, and getCastUpon clamps later.
    /// </summary>
    protected virtual int getTestGrade(int modifier, Subject subject)
    {
        var baseline = _baselineAptitudes[subject.subjectType];

        return modifier + baseline;
    }

    /// <summary>
    /// Indexing the schedule throws when the student has no class in the current block.
    /// </summary>
    protected Subject getCurrentSubject()
    {
        Block current;
        TimeManager.instance.getCurrentBlock(out current);

        return GetSchedule()[current].teacher.subject;
    }

    public override string getName()
    {
        return myName.ToString();
    }

    /// <summary>
    /// A factor of 2 doubles speed near a bell. Subclasses may change it.
    /// </summary>
    protected virtual int GetRunMultiplier()
    {
        return 2;
    }

    /// <summary>
    /// Speeds up only during a block, not at school close, and only when the next event is also a
    /// block within 2 minutes either side of now. For example, a bell at 10:00 and a time of
    /// 9:58:30 is a 1.5-minute gap, so speed is multiplied.
    /// </summary>
    protected override float GetMaxSpeed()
    {
        var speed = base.GetMaxSpeed();
        var currentEvent = EventICareAboutNow();
        if (SchoolEvent.isBlock(currentEvent) && TimeManager.instance.currentEvent != SchoolEventType.SchoolClose)
        {
            var nextEvent = TimeManager.instance.nextEvent;
            if (SchoolEvent.isBlock(nextEvent.eventType))
            {
                var nextBellRing = nextEvent.time;
                var minDiff = Math.Abs((TimeManager.instance.scaledRealTime - nextBellRing).TotalMinutes);

                if (minDiff <= 2)
                {
                    speed *= GetRunMultiplier();
                }
            }
        }

        return speed;
    }

    public bool IsSitting()
    {
        return _currentSeat != null;
    }

    /// <summary>
    /// forces this student to move to their desk
    /// </summary>
    public void Sit()
    {
        var evImCaringAbout = EventICareAboutNow();

        if (SchoolEvent.isBlock(evImCaringAbout))
        {
            var desk = GetDesk((Block) evImCaringAbout);

            if (desk == null)
            {
                Debug.LogError("tried to sit at a desk for " + evImCaringAbout);
            }
            Sit(GetDeskSeat(desk), desk != null);
        }
    }

    /// <summary>
    /// Records the seat, zeroes the animator speed and plays the child StudentAnimation's sit.
    /// Subclasses can override it.
    /// </summary>
    public virtual void Sit(Transform t, bool isDesk)
    {
        _currentSeat = t;
        animator.SetFloat("speed", 0);
        GetComponentInChildren<StudentAnimation>().Sit();
    }

    /// <summary>
    /// Expects _currentSeat to be set, and both callers check IsSitting first. It also frees the
    /// cafeteria seat when the seat belongs to one.
    /// </summary>
    private void Unseat()
    {
        boxCollider.enabled = true;

        var chairSeat = _currentSeat.GetComponentInParent<CafeteriaSeat>();
        if (chairSeat != null)
        {
            chairSeat.Unseat();
        }

        _currentSeat = null;

        StudentAnimation a = GetComponentInChildren<StudentAnimation>();

        if (a != null)
        {
            a.Unseat();
        }
    }

    /// <summary>
    /// Correct only when seated on this block's desk, on either its chairSeat or its pineappleSeat.
    /// </summary>
    protected override bool isInCorrectClassroom()
    {
        var ev = EventICareAboutNow();

        if (SchoolEvent.isBlock(ev))
        {
            var desk = GetDesk((Block) ev);
            return IsSitting() && desk != null &&
                   (_currentSeat.Equals(desk.chairSeat) || _currentSeat.Equals(desk.pineappleSeat));
        }

        return false;
    }

    public void GetOnBus()
    {
        var b = BusManager.instance.GetCurrentBus();

        // A student not on the current bus's manifest is refused and logged.
        if (!b.manifest.Contains(this))
        {
            Debug.LogError("student " + getName() + " tried to get on the wrong bus");
        }
        else
        {
            b.passengers.Add(this);
            leaveSchool();
        }

        // The bus leaves once the passenger count equals the manifest count. This compares sizes
        // only and runs even after a refused boarding.
        if (b.manifest.Count() == b.passengers.Count())
        {
            b.Leave();
        }
    }

    public bool AddAttribute(ChildAttribute attribute)
    {
        // Duplicates are detected with the attribute's own two-argument Equals, in addition to
        // HashSet equality.
        var hasAttribute = (_attributes.FirstOrDefault(a => a.Equals(a, attribute)) != null);
        if (hasAttribute)
        {
            return false;
        }

        var added = _attributes.Add(attribute);

        // Only a real insert runs the attribute's history and misc hooks and then raises
        // AddAttributeEvent.
        if (added)
        {
            attribute.AddInitHistory(this);
            attribute.AddMisc(this);
            if (AddAttributeEvent != null)
            {
                AddAttributeEvent(this);
            }
        }

        return added;
    }

    /// <summary>
    /// Removes the relationship from both sides, this student's view of target and target's view of
    /// this student.
    /// </summary>
    public void RemoveSocialAttribute<T>(Student target) where T : ChildSocialAttribute
    {
        var attr = GetSocialAttribute<T>(target);
        if (attr != null)
        {
            DoRemove(attr);
        }

        var otherAttr = target.GetSocialAttribute<T>(this);
        if (otherAttr != null)
        {
            target.DoRemove(otherAttr);
        }
    }

    /// <summary>
    /// Removes only the first attribute of type T found.
    /// </summary>
    public void RemoveAttribute<T>() where T : ChildAttribute
    {
        var c = _attributes.FirstOrDefault(a => a is T);
        if (c != null)
        {
            DoRemove(c);
        }
    }

    /// <summary>
    /// RemoveMisc runs even if the attribute was not in the set, but the event fires only on an
    /// actual removal.
    /// </summary>
    private void DoRemove(ChildAttribute attribute)
    {
        var removed = _attributes.Remove(attribute);
        attribute.RemoveMisc();
        if (removed && RemoveAttributeEvent != null)
        {
            RemoveAttributeEvent();
        }
    }

    /// <summary>
    /// Culls all social attributes this student has about <paramref name="student"/> 
    /// </summary>
    public void CullSocialNetwork(Student student)
    {
        var s = new HashSet<ChildAttribute>();

        var currentAttributes = new HashSet<ChildAttribute>();
        foreach (var attr in _attributes)
        {
            currentAttributes.Add(attr);
        }

        foreach (var att in currentAttributes)
        {
            var ass = att as ChildSocialAttribute;
            if (ass != null)
            {
                if (ass.other.Equals(student))
                {
                    att.RemoveMisc();
                }
                else
                {
                    s.Add(att);
                }
            }
            else
            {
                s.Add(att);
            }
        }

        _attributes = s;
    }

    /// <summary>
    /// Friends are the other students who hold a FriendAttribute aimed at this student, so the
    /// direction is theirs toward this one.
    /// </summary>
    public List<Student> getMyFriends()
    {
        return StudentManager.instance.students.Where(c => !c.Equals(this) &&
                                                           c.IsSocialWith<FriendAttribute>(this)).ToList();
    }

    public bool isProudOfGradesIn(SubjectType subject)
    {
        return _attributes.FirstOrDefault(a => a is ProudOfGradesAttribute && ((ProudOfGradesAttribute) a).subject == subject) != null;
    }

    public bool IsSocialWith<T>(Student other) where T : ChildSocialAttribute
    {
        return GetSocialAttribute<T>(other) != null;
    }

    /// <summary>
    /// Matches by uniqueID, so a morphed aspect sharing the ID counts as the same person.
    /// </summary>
    public T GetSocialAttribute<T>(Student other) where T : ChildSocialAttribute
    {
        var c = _attributes.FirstOrDefault(a =>
            a is T && ((T) a).other.uniqueID == other.uniqueID);
        if (c == null)
        {
            return null;
        }

        return (T) c;
    }

    public void SetName(string first, string last)
    {
        myName = new Name(first, last);
        name = myName.ToString();
    }

    /// <summary>
    /// A student stays seated only when in class during a block whose desk slot still holds this
    /// object. Otherwise it unseats and gets a fresh MetaRootTask. In the in-class block case, a
    /// desk for that block is required.
    /// </summary>
    public void OnClassEnd(SchoolEvent e)
    {
        if (IsSitting())
        {
            if (isInClass)
            {
                var currentEvent = EventICareAboutNow();
                if (SchoolEvent.isBlock(currentEvent))
                {
                    var block = (Block) currentEvent;
                    var desk = GetDesk(block);
                    if (!desk.students[block].Equals(this))
                    {
                        UnseatMeta();
                    }
                }
                else
                {
                    UnseatMeta();
                }
            }
            else
            {
                UnseatMeta();
            }
        }
    }

    /// <summary>
    /// School close uses the same unseat rules as the end of a class.
    /// </summary>
    public void OnSchoolClose(SchoolEvent e)
    {
        OnClassEnd(e);
    }

    private void UnseatMeta()
    {
        Unseat();
        currentTask = new AI.MetaRootTask(this);
    }

    /// <summary>
    /// Returns a dictionary of the Block-ID pairs for failed classes. For saving purposes only
    /// </summary>
    public Dictionary<Block, string> GetFailedClasses()
    {
        Dictionary<Block, string> blocks = new Dictionary<Block, string>();
        foreach (Block b in _failedClasses.Keys)
        {
            blocks.Add(b, _failedClasses[b].GetID());
        }

        return blocks;
    }

    /// <summary>
    /// Take in data from a save file, converting it into a dictionary of the correct format
    /// </summary>
    public void SetFailedClasses(Dictionary<Block, string> data)
    {
        foreach (Block b in data.Keys)
        {
            var room = SchoolRoomManager.instance.GetRoomByID(data[b]);
            _failedClasses.Add(b, room);
        }
    }

    /// <summary>
    /// Replaces the whole map with the given dictionary instead of merging.
    /// </summary>
    private void SetFailedClasses(Dictionary<Block, Classroom> data)
    {
        _failedClasses = data;
    }

    /// <summary>
    /// For example, existing IDs 0, 3 and 4 give 5, and an empty student list gives 0.
    /// </summary>
    public sealed override int GetUniqueID()
    {
        if (StudentManager.instance.students.Count == 0)
        {
            return 0;
        }

        return StudentManager.instance.students.Max(s => s.uniqueID) + 1;
    }

    /// <summary>
    /// Writes each field under GetPath() plus a field name. Load reads the same field names under
    /// GetPath(GetTag() + id + name).
    /// </summary>
    public override void Save()
    {
        base.Save();

        ES2.Save(gender, GetPath() + "gender");
        ES2.Save(_humanPoints, GetPath() + "humanPoints");
        ES2.Save(history, GetPath() + "history");
        ES2.Save(myName, GetPath() + "myName");
        ES2.Save(oldGrades, GetPath() + "oldGrades");
        ES2.Save(baselineAptitudes, GetPath() + "baselineAptitudes");
        ES2.Save(GetFailedClasses(), GetPath() + "failedClasses");
    }

    /// <summary>
    /// Assigns _humanPoints directly, bypassing the clamp, the morph check and OnHumanity.
    /// </summary>
    public override void Load(int id)
    {
        base.Load(id);
        var tag = GetTag() + id;

        gender = ES2.Load<Gender>(GetPath(tag + "gender"));
        _humanPoints = ES2.Load<int>(GetPath(tag + "humanPoints"));
        _history = ES2.LoadList<string>(GetPath(tag + "history"));
        myName = ES2.Load<Name>(GetPath(tag + "myName"));
        oldGrades = ES2.LoadDictionary<SubjectType, GradeData>(GetPath(tag + "oldGrades"));
        _baselineAptitudes = ES2.LoadDictionary<SubjectType, int>(GetPath(tag + "baselineAptitudes"));

        // A Dictionary<Block, string> argument resolves to the public overload, which turns room
        // IDs back into classrooms.
        var failedClasses = ES2.LoadDictionary<Block, string>(GetPath(tag + "failedClasses"));
        SetFailedClasses(failedClasses);
    }
}
