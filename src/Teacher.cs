/*
 * Models a hired teacher: salary, energy and XP sit behind clamped setters that raise change
 * events, alongside the spells, lasers and per-spell supply slots the teacher owns, and the one
 * classroom found by searching the room manager. A cast runs as a coroutine: TryToCastSpell
 * records the day and block, waits for a block to be under way, then castSpell spends energy,
 * applies supplies, rolls success against energy and spreads the resulting effect over the
 * students. Setup or Load must run before any cast, since both fill the supply slots that
 * currentSupplies reads. Save and Load use matching keys built from a gender-based tag plus the
 * unique ID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Object = UnityEngine.Object;

[RequireComponent(typeof(ExtentsDisintegrationEffect))]
[RequireComponent(typeof(TeacherUI))]
[RequireComponent(typeof(AppearCenterOutEffect))]
public class Teacher : SchoolAgent {

    public const int overcrowdedThreshold = 12;
    public const int overcrowdedHumanity = 5;
    public const int overcrowdedGrades = -5;
    public const int successThreshold = 70;
    public const int minSalary = 70;
    public const int maxSalary = 400;
    /// <summary>
    /// Animator state names on layer 0 that count as free to act; any other current state makes
    /// isAvailable false.
    /// </summary>
    private readonly List<string> availableAnimations = new List<string> { "alter_idle", "alter_walk", "watkins_idle", "watkins_walk" };

    public event System.Action<int> XPAction;
    public event System.Action<int> SalaryAction;
    public event System.Action<int> EnergyAction;
    public event System.Action SpellAction;

    private enum TeacherState
    {
        available,
        laser,
        busy,
        despawned
    }

    /// <summary>
    /// Checks run in this order, so an inactive object reads as despawned even with a ZapAI task,
    /// and a running ZapAI reads as laser even while an idle or walk state plays.
    /// </summary>
    private Teacher.TeacherState teacherState {
        get
        {
            if(gameObject.activeSelf == false)
            {
                return Teacher.TeacherState.despawned;
            }
            if(currentTask is AI.ZapAI)
            {
                return Teacher.TeacherState.laser;
            }
            if(isAvailable == true)
            {
                return Teacher.TeacherState.available;
            }
            return Teacher.TeacherState.busy;
        }
    }

    public bool isAvailable {
        get
        {
            // True when the current state on animator layer 0 matches any of the listed names.
            bool b = (from animName in availableAnimations where animator.GetCurrentAnimatorStateInfo(0).IsName(animName) select animName).Count() > 0;
            return b;
        }
    }

    public bool isOvercrowded {
        get
        {
            // True only in the PodOne scenario and only when the manager's list holds at most one
            // teacher of this subject, this teacher counted if listed; castSpell then adds
            // overcrowdedHumanity and overcrowdedGrades to the effect.
            return Scenario.ScenarioManager.currentScenario is Scenario.PodOne && (from t in TeacherManager.instance.teachers where t.subjectType == subjectType select t).Count() > 1 == false;
        }
    }

    /// <summary>
    /// Integer division: a salary of 155 gives 15 per weekday and 45 as the weekend value.
    /// </summary>
    public int deltaWeekdayEnergy { get { return salary / 10; } }

    public int deltaWeekendEnergy { get { return deltaWeekdayEnergy * 3; } }

    public int deltaEnergy { get
        {
            // Reads the scaled game clock; only Friday gets the tripled value, every other day,
            // Saturday and Sunday included, gets the weekday one.
            if(TimeManager.instance.scaledRealTime.DayOfWeek == System.DayOfWeek.Friday)
            {
                return deltaWeekendEnergy;
            }
            return deltaWeekdayEnergy;
        }
    }

    private int startingEnergy
    {
        get
        {
            // A salary of 120 gives 62.
            return 50 + deltaWeekdayEnergy;
        }
    }

    private bool isSelected
    {
        // False when nothing is selected.
        get { return SchoolAgentUI.SELECTED_TEACHER != null && SchoolAgentUI.SELECTED_TEACHER.Equals(this); } 
    }

    //backing
    private int _energy;
    public int energy { get { return _energy; } }

    public bool hasTaught
    {
        get
        {
            // True as soon as any block of this teacher's classroom has a student holding a grade
            // in this subject; false with no classroom, because getStudentsFromBlock then returns
            // an empty list.
            foreach(Block b in System.Enum.GetValues(typeof(Block)).Cast<Block>())
            {
                if (getStudentsFromBlock(b).Count(s => s.grades.ContainsKey(subjectType)) > 0)
                {
                    return true;
                }
            }
            return false;
        }
    }

    protected int _xp;
    public int XP { get { return _xp; } }

    [HideInInspector]
    public Vector3 lookAtDirection;

    //backing
    protected int _salary;
    public int salary
    {
        get
        {
            return _salary;
        }
        set
        {
            // Out-of-range values are clamped before the event fires, so listeners and the budget
            // label see the stored value: 50 becomes 70 and 500 becomes 400.
            _salary = value;
            if(_salary < minSalary)
            {
                _salary = minSalary;
            }
            else if(_salary > maxSalary)
            {
                _salary = maxSalary;
            }
            if(SalaryAction != null)
            {
                SalaryAction(_salary);
            }
            PanelManager.instance.budgetLabel.SetDelta();
        }
    }

    public int weeklySalary { get { return _salary * 5; } }

    /// <summary>
    /// Divides before scaling and truncates the product: salary 155 with a modifier of 1.5 gives 15
    /// * 1.5 = 22.
    /// </summary>
    public int hiringCost { get { return (int)((_salary / 10) * TeacherManager.instance.hiringCostModifiers[subjectType]); } }

    public Gender gender = Gender.q;
    public string myName = "No Name";
    public SubjectType subjectType;
    public SpellType spellType;
    public HashSet<SpellType> spellBook = new HashSet<SpellType>();
    /// <summary>
    /// One array per spell, sized by its numSupplies; filled by Setup or Load and edited by
    /// SetSupply.
    /// </summary>
    private Dictionary<SpellType, Supplies.SupplyType[]> _supplyTypeMap = new Dictionary<SpellType, Supplies.SupplyType[]>();
    /// <summary>
    /// Every teacher starts knowing the negatory laser.
    /// </summary>
    public HashSet<Lasers.LaserType> laserBook = new HashSet<Lasers.LaserType> { Lasers.LaserType.negatory };
    public Lasers.LaserType laserType;
    /// <summary>
    /// Day-and-block pairs already used for a cast; struct field-wise equality lets Contains match
    /// a new value with the same date and block.
    /// </summary>
    private HashSet<SpellCastingTime> spellCastingTime = new HashSet<SpellCastingTime>();

    [HideInInspector]
    public TeacherRig teacherRig;
    [HideInInspector]
    public MarriageState marriageState;
    private ExtentsDisintegrationEffect firedEffect;

    /// <summary>
    /// Recomputed on every read from the current students' grades.
    /// </summary>
    public int grade { get { return calculateAverageGrade(); } }
    public Subject subject { get { return SubjectManager.instance.subjectsDict[subjectType]; } }
    public LessonPlanSpell spell { get { return LessonPlanSpellManager.instance.spells[spellType]; } }
    public Dictionary<SpellType, Supplies.SupplyType[]> supplyTypeMap { get { return _supplyTypeMap; } }
    public Dictionary<SpellType, Supplies.Supply[]> supplyMap
    {
        get
        {
            // Builds a fresh dictionary on every access, resolving each chosen supply type through
            // the supplies manager; a type the manager does not hold yields a null slot, which
            // ApplySuppliesToCast skips.
            Dictionary<SpellType, Supplies.Supply[]> supMap = new Dictionary<SpellType, Supplies.Supply[]>();
            foreach(SpellType sp in _supplyTypeMap.Keys)
            {
                Supplies.Supply[] sups = new Supplies.Supply[_supplyTypeMap[sp].Length];
                int i = 0;
                foreach(Supplies.SupplyType su in _supplyTypeMap[sp])
                {
                    if(SuppliesManager.instance.supplies.ContainsKey(su) == false)
                    {
                        sups[i] = null;
                    }else
                    {
                        sups[i] = SuppliesManager.instance.supplies[su];
                    }
                    i++;
                }
                supMap.Add(sp, sups);
            }
            return supMap;
        }
    }
    /// <summary>
    /// Each read rebuilds supplyMap and picks the active spell's slots.
    /// </summary>
    public Supplies.Supply[] currentSupplies { get { return supplyMap[spell.spellType]; } }

    public TeacherUI teacherUI { get { return (TeacherUI)ui; } }
    public Lasers.Laser laser { get { return LaserManager.instance.laserDict[laserType]; } }

    private AppearCenterOutEffect _spawnEffect;
    public AppearCenterOutEffect spawnEffect { get { return _spawnEffect; } }

    public override Dictionary<Block, Classroom> GetSchedule()
    {
        // The same classroom fills all five blocks; with no classroom the schedule is empty.
        Dictionary<Block, Classroom> schedule = new Dictionary<Block, Classroom>();
        Classroom classroom = GetClassroom();
        if(classroom != null)
        {
            schedule.Add(Block.A, classroom);
            schedule.Add(Block.B, classroom);
            schedule.Add(Block.C, classroom);
            schedule.Add(Block.D, classroom);
            schedule.Add(Block.E, classroom);
        }
        return schedule;
    }

    protected override void Awake()
    {
        base.Awake();
        // Cached once so OnEnable, DeSpawn and Fire can use them; the rig comes from a child and
        // may be absent, which setSpell checks for.
        teacherRig = GetComponentInChildren<TeacherRig>();
        firedEffect = GetComponent<ExtentsDisintegrationEffect>();
        _spawnEffect = GetComponent<AppearCenterOutEffect>();
    }

    protected override void OnEnable()
    {
        // Plays the appear effect forward on each activation; DeSpawn runs the same component in
        // reverse.
        _spawnEffect.reverse = false;
        _spawnEffect.StartEffect();
        base.OnEnable();
    }

    public IEnumerator DeSpawn()
    {
        // Runs the appear effect backwards, waits its duration, then deactivates the object, which
        // teacherState then reports as despawned.
        _spawnEffect.reverse = true;
        _spawnEffect.StartEffect();
        yield return new WaitForSeconds(_spawnEffect.duration);
        gameObject.SetActive(false);
    }

    public void SetXP(int val)
    {
        SetXP(val, true);
    }

    /// <summary>
    /// Floors XP at 0, and raises the popup, XPAction and tutorial hook only when the stored value
    /// changes: at 30 XP, SetXP(-10) stores 0 and reports a delta of -30.
    /// </summary>
    public void SetXP(int val, bool popup)
    {
        int oldXP = _xp;
        _xp = val;
        if(_xp < 0)
        {
            _xp = 0;
        }
        int delta = _xp - oldXP;
        if(delta != 0)
        {
            if (popup == true)
            {
                // xpPopup shows the change after a one-second delay.
                StartCoroutine(xpPopup(delta));
            }
            if(XPAction != null)
            {
                XPAction(_xp);
            }
            if(TutorialManager.instance.OnXPGain != null)
            {
                TutorialManager.instance.OnXPGain();
            }
        }
    }

    public void SetEnergy(int val)
    {
        SetEnergy(val, true);
    }

    /// <summary>
    /// Stores the value as given, with no clamp, popup or EnergyAction.
    /// </summary>
    public void ForceEnergy(int val)
    {
        _energy = val;
    }

    /// <summary>
    /// Clamps to 0..100 and reports only the stored change: at 90, SetEnergy(130) stores 100 and
    /// shows +10. The popup is skipped while the object is inactive.
    /// </summary>
    public void SetEnergy(int val, bool popup)
    {
        int oldEnergy = _energy;
        _energy = val;
        if(_energy < 0)
        {
            _energy = 0;
        }else if(_energy > 100)
        {
            _energy = 100;
        }
        int delta = _energy - oldEnergy;
        if (delta != 0)
        {
            if (gameObject.activeSelf && popup == true)
            {
                FlyingTextManager.instance.EnergyText(this, delta);
            }
            if (EnergyAction != null)
            {
                EnergyAction(_energy);
            }
        }
    }

    IEnumerator xpPopup(int xp)
    {
        yield return new WaitForSeconds(1f);
        FlyingTextManager.instance.XPText(this, xp);
    }

    public bool HasClassroom()
    {
        return GetClassroom() != null;
    }

    public Classroom GetClassroom()
    {
        // Searches all classrooms for one whose teacher is this object, null when none; members
        // call this each time rather than caching, so a room change shows up at once.
        return SchoolRoomManager.instance.classrooms.Where(c => c.teacher != null && c.teacher.Equals(this)).FirstOrDefault();
    }

    public virtual void Setup(string myName, Gender gender, SubjectType subjectType)
    {
        this.subjectType = subjectType;
        this.gender = gender;
        this.myName = myName;
        int baseSalary = 12;
        // Random.Range with ints excludes the upper bound: if GetMinStartingSalary returned 5 this
        // picks 12..16, giving 120 to 160 before the setter clamps it.
        salary = Random.Range(baseSalary, baseSalary + Scenario.ScenarioManager.currentScenario.GetMinStartingSalary()) * 10;
        this._energy = startingEnergy;
        if(_energy > 100)
        {
            _energy = 100;
        }

        // Spells with no XP cost are known from the start; every spell, known or not, gets an
        // empty slot array so SetSupply can index it.
        foreach(LessonPlanSpell s in LessonPlanSpellManager.instance.spells.Select(s => s.Value))
        {
            if (s.xpCost == 0)
            {
                spellBook.Add(s.spellType);
            }
            _supplyTypeMap.Add(s.spellType, new Supplies.SupplyType[s.numSupplies]);
        }
        // Runs after the supply map is filled, since setSpell computes the success chance and
        // notifies listeners.
        setSpell(LessonPlanSpell.DEFAULT_ROUTINE.spellType);
        // GetHonorific reads this only for gender f, where mr reaches the default branch; the
        // four-argument overload replaces it.
        marriageState = MarriageState.mr;
    }

    public void Setup(string myName, Gender gender, SubjectType subjectType, MarriageState marriageState)
    {
        Setup(myName, gender, subjectType);
        this.marriageState = marriageState;
    }

    public void setSpell(SpellType spellType)
    {
        this.spellType = spellType;
        if(PanelManager.instance.teacherManagerPanel.gameObject.activeSelf && PanelManager.instance.teacherManagerPanel.entries.ContainsKey(this))
        {
            PanelManager.instance.teacherManagerPanel.entries[this].SetSpell();
        }
        if(SpellAction != null)
        {
            SpellAction();
        }
        // The bad-spell tutorial hook fires when the success chance is 75 or lower and the teacher
        // has a rig.
        if(SpellSuccess() <= 75)
        {
            if (TutorialManager.instance.OnBadSpell != null && teacherRig != null)
            {
                TutorialManager.instance.OnBadSpell();
            }
        }
    }

    public void Setup(string myName, Gender gender, SubjectType subjectType, int energy, int salary, MarriageState marriageState)
    {
        Setup(myName, gender, subjectType, marriageState);
        // Energy is written directly after the base Setup, skipping the 0..100 clamp; salary goes
        // through the setter, so it is clamped and raises SalaryAction.
        this._energy = energy;
        this.salary = salary;
    }

    public void LearnSpell(SpellType spellType)
    {
        spellBook.Add(spellType);
        // The cost is subtracted without checking the balance; SetXP floors the result at 0.
        SetXP(_xp - LessonPlanSpellManager.instance.spells[spellType].xpCost);
        if(TutorialManager.instance.OnBuySpell != null)
        {
            TutorialManager.instance.OnBuySpell();
        }
        if(SteamAchievements.instance != null)
        {
            if(SteamAchievements.instance.OnLearnSomething != null)
            {
                SteamAchievements.instance.OnLearnSomething(this);
            }
        }
    }

    public void LearnLaser(Lasers.LaserType laserType)
    {
        laserBook.Add(laserType);
        // Same flow as LearnSpell, with the cost taken from the laser's getXP and no tutorial
        // hook.
        SetXP(_xp - LaserManager.instance.laserDict[laserType].getXP());
        if (SteamAchievements.instance != null)
        {
            if (SteamAchievements.instance.OnLearnSomething != null)
            {
                SteamAchievements.instance.OnLearnSomething(this);
            }
        }
    }

    private int calculateAverageGrade()
    {
        if(GetClassroom() == null)
        {
            return 0;
        }
        // Averages per block first, then across blocks, so each block weighs the same whatever its
        // size: block A with 80 and 60 (70) and block B with 40 give (70 + 40) / 2 = 55, not 60.
        // Blocks with no graded students are left out.
        IEnumerable<Block> validBlocks = System.Enum.GetValues(typeof(Block)).OfType<Block>();
        List<double> grades = new List<double>();
        foreach (Block b in validBlocks)
        {
            IEnumerable<Student> students = getStudentsFromBlock(b).Where(s => s.grades.ContainsKey(subject.subjectType));
            if (students.Count() > 0)
            {
                double studentGrade = students.Select(s => s.grades[subject.subjectType].grade).Average();
                grades.Add(studentGrade);
            }
        }
        // DefaultIfEmpty keeps Average from throwing when no block has grades, giving 0; the cast
        // truncates.
        return (int)grades.DefaultIfEmpty(0).Average();
    }

    public IEnumerable<Student> GetCurrentStudents()
    {
        Classroom classroom = GetClassroom();
        Block currentBlock;
        // Requires a classroom; the block is whichever one the time manager reports as current.
        TimeManager.instance.getCurrentBlock(out currentBlock);
        return classroom.studentsAt(currentBlock);
    }

    public bool SetSupply(Supplies.SupplyType supplyType, SpellType spellType, int index)
    {
        // A type the manager does not hold clears the slot to EMPTY and still returns true, which
        // is how a choice is cancelled.
        if(SuppliesManager.instance.supplies.ContainsKey(supplyType) == false)
        {
            supplyTypeMap[spellType][index] = Supplies.SupplyType.EMPTY;
            if(TutorialManager.instance.OnCancelSupply != null)
            {
                TutorialManager.instance.OnCancelSupply();
            }
            AdjustBudget();
            return true;
        }
        Supplies.Supply supply = SuppliesManager.instance.supplies[supplyType];
        // A supply not valid for this teacher and spell returns false and leaves the slot
        // unchanged.
        if (supply.IsValid(this, spellType) == false)
        {
            return false;
        }
        supplyTypeMap[spellType][index] = supplyType;
        if(TutorialManager.instance.OnSelectSuppy != null)
        {
            TutorialManager.instance.OnSelectSuppy();
        }
        AdjustBudget();
        return true;
    }

    /// <summary>
    /// Each non-null supply of the active spell adjusts this cast; castSpell calls this after the
    /// energy cost is paid.
    /// </summary>
    private void ApplySuppliesToCast()
    {
        for(int i = 0; i < currentSupplies.Length; i++)
        {
            if(currentSupplies[i] != null)
            {
                currentSupplies[i].ModifyCasting(this);
            }
        }
    }

    internal struct SpellCastingTime
    {
        internal System.DateTime date;
        internal Block block;

        internal SpellCastingTime(System.DateTime date, Block block)
        {
            this.date = date;
            this.block = block;
        }
    }

    /// <summary>
    /// Allowed only during a block event and only once per block per day; the event is cast to
    /// Block by numeric value.
    /// </summary>
    public bool CanCastSpell()
    {
        SchoolEventType cur = EventICareAboutNow();
        if (SchoolEvent.isBlock(cur))
        {
            return spellCastingTime.Contains(new SpellCastingTime(TimeManager.instance.scaledRealTime.Date, (Block)cur)) == false;
        }
        return false;
    }

    public IEnumerator TryToCastSpell()
    {
        SchoolEventType start = EventICareAboutNow();
        // Drops records from other days, then marks this block before waiting, so CanCastSpell
        // stays false while this coroutine is pending.
        spellCastingTime.RemoveWhere(t => t.date != TimeManager.instance.scaledRealTime.Date);
        spellCastingTime.Add(new SpellCastingTime(TimeManager.instance.scaledRealTime.Date, (Block)start));
        // Polls once a second until a block is actually under way.
        while (SchoolEvent.isBlock(TimeManager.instance.currentEvent) == false)
        {
            yield return new WaitForSeconds(1);
        }
        yield return new WaitForSeconds(Random.Range(0.01f, 1f)); //just a bit of desync

        castSpell();
    }

    private void castSpell()
    {
        if(TutorialManager.instance.OnSpellCast != null)
        {
            TutorialManager.instance.OnSpellCast();
        }
        List<Student> students = GetCurrentStudents().ToList();

        // Nothing is charged when the current block has no students.
        if(students.Count == 0)
        {
            return;
        }

        // Start values let the flying text show the whole change, including anything supplies
        // alter.
        int energyStart = energy;
        int xpStart = XP;
        SetEnergy(energy - spell.cost, false);
        ApplySuppliesToCast();
        // Read after supplies are applied; the grade report's delta is measured from here.
        int startGrade = grade;

        SpellEffect spellEffect;
        bool earnedXP = false;
        bool spellSuccess;
        // With energy spent to 0 the cast fails with a fixed effect of 5 humanity and -5 grades,
        // skipping the roll, XP, overcrowding change, text and classroom buff.
        if (energy <= 0)
        {
            spellEffect = new SpellEffect(5, -5);
            spellSuccess = false;
            PanelManager.instance.notificationPanel.AddEnergyNotification(this, true);
            teacherUI.failAnimation();
        }else
        {
            // Random.Range with ints returns 0..99: at 40 energy, rolls 0..29 fail and 30..99
            // succeed; at 70 energy or more only a forced failure fails.
            float f = Random.Range(0, 100) + energy;
            // ForceSpellSuccess overrides both the roll and ForceSpellFailure.
            if(Scenario.ScenarioManager.currentScenario.ForceSpellSuccess() == false && (f < successThreshold || Scenario.ScenarioManager.currentScenario.ForceSpellFailure()))
            {
                spellEffect = spell.failure;
                spellSuccess = false;
            }
            else
            {
                spellEffect = spell.success;
                spellSuccess = true;
                if (students.Count() > 0)
                {
                    // Granted without the delayed popup; the flying text below reports it instead.
                    SetXP(XP + Scenario.ScenarioManager.currentScenario.GetXP(), false);
                    earnedXP = true;
                }
            }
            if(isOvercrowded)
            {
                spellEffect = new SpellEffect(spellEffect.hp + overcrowdedHumanity, spellEffect.gr + overcrowdedGrades);
            }
            // Covers the cost plus any supply changes since energyStart.
            int energyDelta = energy - energyStart;
            string energyWord = (energyDelta > 0) ? ColorManager.ColorSomeWords(Util.GetStringFromInt(energyDelta) + " ˦", Color.green) : ColorManager.ColorSomeWords(Util.GetStringFromInt(energyDelta) + " ˦", Color.red);
            int XPDelta = XP - xpStart;
            if (XPDelta != 0)
            {
                string xpWord = (XPDelta > 0) ? ColorManager.ColorSomeWords(Util.GetStringFromInt(XPDelta) + " " + Localizer.unicode["|XP|"], Color.green) : ColorManager.ColorSomeWords(Util.GetStringFromInt(XPDelta) + " " + Localizer.unicode["|XP|"], Color.red);
                energyWord = energyWord + " " + xpWord;
            }
            FlyingTextManager.instance.GenericText(this, energyWord, Color.white);
            // The classroom humanity buff is added after the overcrowding change.
            spellEffect = new SpellEffect(spellEffect.hp + GetClassroom().humanityBuff, spellEffect.gr);
            teacherUI.castSpellAnimation(earnedXP);
        }

        List<SpellEffect> allEffects = new List<SpellEffect>();
        foreach (Student s in students)
        {
            // Present students receive the effect; absent ones are auto-failed only when they have
            // no grade yet in the current subject, and other absent students add nothing.
            if (s.isInClass)
            {
                allEffects.Add(s.getCastUpon(this, spellEffect, subject, currentSupplies));
            }
            else
            {
                if (s.HasGradeInCurrentSubject() == false)
                {
                    allEffects.Add(s.AutoFail(this));
                }
            }
        }

        GetClassroom().SetChalkboard();

        if (allEffects.Count > 0)
        {
            // Averages over affected students, truncated; deltaGrade compares with startGrade.
            // Grades are hidden while block A is current.
            int humanity = (int)allEffects.Average(e => e.hp);
            int grade = (int)allEffects.Average(e => e.gr);
            int deltaGrade = grade - startGrade;
            bool viewGrade = TimeManager.instance.currentEvent != SchoolEventType.BlockA;
            GetClassroom().classroomPanel.SetGradeReport(spellSuccess, grade, deltaGrade, humanity, viewGrade, students.Count);
        }

        if (SteamAchievements.instance != null)
        {
            if (SteamAchievements.instance.OnSpellCast != null)
            {
                // Passes the count of cast-upon Child students that are not in the student
                // manager's list.
                SteamAchievements.instance.OnSpellCast(this, students.Count(s => s is Child && StudentManager.instance.students.Contains(s) == false));
            }
        }
        
        PanelManager.instance.budgetLabel.Set();
        if (PanelManager.instance.budgetPanel.gameObject.activeSelf)
        {
            PanelManager.instance.budgetPanel.Set();
        }
    }

    private IEnumerable<Student> getStudentsFromBlock(Block block)
    {
        if(GetClassroom() == null)
        {
            // Empty rather than null, so callers can iterate without checking for a classroom.
            return new List<Student>();
        }
        return GetClassroom().studentsAt(block);
    }

    protected string GetHonorific()
    {
        // m gives mr, f picks by marriageState with the literal ERROR for any other state, and any
        // other gender gives mx; each result carries a trailing space for GetNameWithHonorific.
        string honorific;

        if (gender.Equals(Gender.m))
        {
            honorific = Localizer.LookUp("mr") + " ";
        }
        else if (gender.Equals(Gender.f))
        {
            switch (marriageState)
            {
                case MarriageState.miss:
                    honorific = Localizer.LookUp("miss") + " ";
                    break;
                case MarriageState.mrs:
                    honorific = Localizer.LookUp("mrs") + " ";
                    break;
                case MarriageState.ms:
                    honorific = Localizer.LookUp("ms") + " ";
                    break;
                default:
                    honorific = "ERROR";
                    break;
            }
        }
        else 
        {
            honorific = Localizer.LookUp("mx") + " ";
        }
        return honorific;
    }

    public string GetNameWithHonorific()
    {
        string honorific = GetHonorific();
        return honorific + myName;
    }

    public virtual void Fire()
    {
        // Does nothing while the scheduler forbids hiring or firing.
        if(Scheduler.CanHireOrFire() == false)
        {
            return;
        }
        ui.highlight.SetActive(false);
        // Removal comes first; from here Update returns early for this teacher.
        TeacherManager.instance.teachers.Remove(this);
        SchoolAgentUI.DeSelectAll();
        ClassWarfare.instance.FireTeacher(this);
        PanelManager.instance.notificationPanel.AddNotification<Notification.NotificationNoTeachers>();
        PanelManager.instance.notificationPanel.AddNotification<Notification.NotificationSubjects>();
        PanelManager.instance.notificationPanel.AddNotification<Notification.NotificationUnassignedStudents>();
        if(PanelManager.instance.teacherManagerPanel.gameObject.activeSelf)
        {
            PanelManager.instance.teacherManagerPanel.Set();
        }
        PanelManager.instance.pinPanel.RemoveEntry(this);
        if( PanelManager.instance.hiringPanel.gameObject.activeSelf)
        {
            PanelManager.instance.hiringPanel.UpdateTallies();
        }
        if(PanelManager.instance.teacherPanel.gameObject.activeSelf)
        {
            PanelManager.instance.teacherPanel.gameObject.SetActive(false);
        }
        // Spell animations on the children are told before the disintegration effect starts.
        foreach(SpellAnimation an in GetComponentsInChildren<SpellAnimation>())
        {
            an.OnFire();
        }
        firedEffect.StartEffect();
        AdjustBudget();
        Scenario.ScenarioManager.currentScenario.FiredAnotherTeacher();
    }

    public override string getName()
    {
        return GetNameWithHonorific();
    }

    protected override bool isInCorrectClassroom()
    {
        // True only when the current room equals the classroom found for this teacher.
        return room.Equals(GetClassroom());
    }

    protected override SchoolEventType eventICareAboutAtSchoolOpen()
    {
        return SchoolEventType.BlockA;
    }

    protected override void Update()
    {
        base.Update();
        // Fired teachers still run base.Update but skip the facing and zap handling.
        if(TeacherManager.instance.teachers.Contains(this) == false)
        {
            return;
        }
        // In class and idle, the teacher takes the chalkboard's facing while free and otherwise
        // keeps the last stored direction.
        if(isInClass && currentTask is AI.IdleTask)
        {
            if(isAvailable)
            {
                lookAtDirection = GetClassroom().chalkboard.transform.forward;
            }
            transform.forward = lookAtDirection;
        }
        else if(teacherState.Equals(Teacher.TeacherState.laser))
        {
            // While zapping, the task is asked each frame whether it should end.
            currentTask.CheckEnd();
        }
    }

    public int SpellSuccess(SpellType spellType)
    {
        LessonPlanSpell sp = LessonPlanSpellManager.instance.spells[spellType];
        return successChance(energy, sp.cost);
    }

    private static int successChance(int energy, int cost)
    {
        // Zero when energy is below cost, else 30 + energy - cost capped at 100: energy 60 and
        // cost 20 give 70, energy 100 and cost 10 give 100.
        int res = (energy < cost) ? 0 : 30 + energy - cost;
        return (res > 100) ? 100 : (res < 0) ? 0 : res;
    }

    public int SpellSuccess()
    {
        return SpellSuccess(spell.spellType);
    }

    public override int GetUniqueID()
    {
        // One above the highest existing ID, 0 for an empty list; this teacher's own ID counts if
        // it is listed.
        if(TeacherManager.instance.teachers.Count == 0)
        {
            return 0;
        }
        return TeacherManager.instance.teachers.Max(t => t.uniqueID) + 1;
    }

    public override void Save()
    {
        base.Save();
        // Load rebuilds the same prefix from GetTag before reading gender, so the object's gender
        // must already match when Load runs.
        string myTag = GetTag() + this.uniqueID.ToString();
        ES2.Save(_salary, GetPath(myTag + "salary"));
        ES2.Save(gender, GetPath(myTag + "gender"));
        ES2.Save(_energy, GetPath(myTag + "energy"));
        ES2.Save(_xp, GetPath(myTag + "XP"));
        ES2.Save(myName, GetPath(myTag + "myName"));
        ES2.Save(subjectType, GetPath(myTag + "subjectType"));
        ES2.Save(spellType, GetPath(myTag + "spellType"));
        ES2.Save(spellBook, GetPath(myTag + "spellBook"));
        ES2.Save(laserBook, GetPath(myTag + "laserBook"));
        ES2.Save(laserType, GetPath(myTag + "laserType"));
        // Stored as an int under the isMarried key; Load casts it back.
        ES2.Save((int)marriageState, GetPath(myTag + "isMarried"));
        // Requires a classroom; the room is saved by its ID string.
        ES2.Save(GetClassroom().GetID(), GetPath(myTag + "classroom"));
    }

    public override void Load(int id)
    {
        base.Load(id);
        string myTag = GetTag() + id.ToString();
        _salary = ES2.Load<int>(GetPath(myTag + "salary"));
        gender = ES2.Load<Gender>(GetPath(myTag + "gender"));
        _energy = ES2.Load<int>(GetPath(myTag + "energy"));
        _xp = ES2.Load<int>(GetPath(myTag + "XP"));
        myName = ES2.Load<string>(GetPath(myTag + "myName"));
        subjectType = ES2.Load<SubjectType>(GetPath(myTag + "subjectType"));
        spellType = ES2.Load<SpellType>(GetPath(myTag + "spellType"));
        spellBook = ES2.LoadHashSet<SpellType>(GetPath(myTag + "spellBook"));
        laserBook = ES2.LoadHashSet<Lasers.LaserType>(GetPath(myTag + "laserBook"));
        laserType = ES2.Load<Lasers.LaserType>(GetPath(myTag + "laserType"));
        marriageState = (MarriageState)ES2.Load<int>(GetPath(myTag + "isMarried"));
        string roomName = ES2.Load<string>(GetPath(myTag + "classroom"));
        // Re-links by setting the matching room's teacher, which is how GetClassroom finds this
        // teacher again; First requires a room with that ID.
        SchoolRoomManager.instance.classrooms.First(r => r.GetID() == roomName).teacher = this;
        // Supply choices are not among the saved keys, so every spell gets an empty slot array, as
        // in Setup.
        LessonPlanSpellManager.instance.spells.Select(s => s.Value).ToList().ForEach(s => _supplyTypeMap.Add(s.spellType, new Supplies.SupplyType[s.numSupplies])); //fills supplymap
    }

    protected override string GetTag()
    {
        // m maps to alter, any other gender to watkins, the same prefixes as the names in
        // availableAnimations.
        return gender.Equals(Gender.m) ? "alter" : "watkins";
    }

    private void AdjustBudget()
    {
        // The panel is refreshed only while open; the label always.
        if (PanelManager.instance.budgetPanel.gameObject.activeSelf)
        {
            PanelManager.instance.budgetPanel.Set();
        }
        PanelManager.instance.budgetLabel.Set();
    }
}
