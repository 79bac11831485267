/*
 * Loads every lesson plan spell from the Spells table during Awake and keeps them in a dictionary
 * keyed by spell type, reachable through the static instance. Loading makes two passes, building
 * all spells first and then linking prerequisites, since a prerequisite may appear later in the
 * table. After the first frame ends it adjusts the Memorizer cost for short scenarios.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Linq;

public class LessonPlanSpellManager : MonoBehaviour
{
    public static LessonPlanSpellManager instance;

    Dictionary<SpellType, LessonPlanSpell> _spells = new Dictionary<SpellType, LessonPlanSpell>();

    public Dictionary<SpellType, LessonPlanSpell> spells
    {
        get { return _spells; }
    }

    public bool allowTier2
    {
        get
        {
            // Tier 2 spells need the librarian to be both allowed and present.
            return SpecialFacultyManager.instance.allowLibrarian && SpecialFacultyManager.instance.librarian != null;
        }
    }

    void Awake()
    {
        instance = this;
        LoadXML();
    }

    void Start()
    {
        StartCoroutine(StartLate());
    }

    SpellEffect GetEffect(string hp, string gr)
    {
        // Both strings must be integers, or int.Parse throws.
        return new SpellEffect(int.Parse(hp), int.Parse(gr));
    }

    void LoadXML()
    {
        List<Dictionary<string, string>> data = CSVReader.ReadData("Spells");

        foreach (Dictionary<string, string> entry in data)
        {
            SpellType spellType = (SpellType)Enum.Parse(typeof(SpellType), entry["ID"]);
            string lookup = entry["LOOKUP"];
            string icon = entry["ICON"];
            // An empty SUBJECT cell gives a spell with no subject; otherwise the subject comes
            // from SubjectManager, which must already be set up.
            Subject subject = entry["SUBJECT"] == string.Empty ? null : SubjectManager.instance.subjectsDict[(SubjectType)Enum.Parse(typeof(SubjectType), entry["SUBJECT"])];
            int cost = int.Parse(entry["ENERGY"]);
            int xp = int.Parse(entry["XP"]);
            SpellEffect success = GetEffect(entry["SUCCESS_HP"], entry["SUCCESS_GR"]);
            SpellEffect failure = GetEffect(entry["FAILURE_HP"], entry["FAILURE_GR"]);
            int supplies = int.Parse(entry["SUPPLIES"]);

            string prereq = entry["PREREQ"];

            LessonPlanSpell spell = new LessonPlanSpell(lookup, spellType, prereq, icon, xp, subject, cost, success, failure, supplies);
           
            // If several rows are marked as routine, the last one read wins.
            if (entry["ROUTINE"] == "1")
                LessonPlanSpell.DEFAULT_ROUTINE = spell;

            // A repeated ID throws, since Dictionary.Add rejects duplicate keys.
            spells.Add(spellType, spell);
        }

        foreach (LessonPlanSpell spell in spells.Select(q => q.Value))
            spell.AssignPrereq();
    }

    IEnumerator StartLate()
    {
        yield return new WaitForEndOfFrame();

        // Scenarios with fewer than five blocks get a Memorizer that costs 10 energy. The spell's
        // fields are readonly, so it is rebuilt from the old spell with only the cost changed.
        if (Scenario.ScenarioManager.currentScenario.GetNumBlocks() < 5)
        {
            LessonPlanSpell temp = _spells[SpellType.Memorizer];
            _spells[SpellType.Memorizer] = new LessonPlanSpell(temp.lookupTag, temp.spellType, temp.prereqName, temp.iconName, temp.xpCost, temp.subject, 10, temp.success, temp.failure, temp.numSupplies);
        }
    }
}
