/*
 * Holds the fixed data for one lesson plan spell: its costs, icon, subject, supply count and the
 * humanity and grade effects on success and on failure. Instances are built from table rows. The
 * prerequisite is stored first as a name and only becomes a spell reference when AssignPrereq runs
 * after every spell exists.
 */
using System;
using UnityEngine;

public struct SpellEffect
{
    /// <summary>
    /// hp and gr are the humanity and grade changes, as ToString labels them.
    /// </summary>
    public int hp;
    public int gr;

    public SpellEffect(int hp, int gr)
    {
        this.hp = hp;
        this.gr = gr;
    }

    public override string ToString()
    {
        return "Humanity: " + hp + " Grades: " + gr;
    }
}

[Serializable]
public class LessonPlanSpell : IEquatable<LessonPlanSpell>
{
    public readonly int cost;
    public readonly string lookupTag;
    public readonly SpellType spellType;
    LessonPlanSpell _prereq;
    public readonly string prereqName;
    public readonly SpellEffect success;
    public readonly SpellEffect failure;
    public readonly Subject subject;
    public readonly int xpCost;
    public readonly string iconName;
    public readonly int numSupplies;

    /// <summary>
    /// Set by LessonPlanSpellManager to the row marked as routine.
    /// </summary>
    public static LessonPlanSpell DEFAULT_ROUTINE;

    public LessonPlanSpell(string lookupTag, SpellType spellType, string prereqName, string icon, int xpCost, Subject subject, int cost, SpellEffect success, SpellEffect failure, int numSupplies)
    {
        this.lookupTag = lookupTag;
        this.prereqName = prereqName;
        this.xpCost = xpCost;
        this.subject = subject;
        this.cost = cost;
        this.success = success;
        this.failure = failure;
        this.spellType = spellType;
        this.numSupplies = numSupplies;
      
        iconName = icon;
    }

    public string title
    {
        get
        {
            // Localized on every read, from the key 'spell_' plus lookupTag.
            return Localizer.LookUp("spell_" + lookupTag);
        }
    }

    public LessonPlanSpell prereq
    {
        get
        {
            return _prereq;
        }
    }

    public void AssignPrereq()
    {
        // An empty name gives no prerequisite, and so does a numeric string that parses to an
        // undefined value, while an unknown name makes Enum.Parse throw. This must run after the
        // manager's spells dictionary has been filled.
        if (prereqName == string.Empty || !Enum.IsDefined(typeof(SpellType), (SpellType)Enum.Parse(typeof(SpellType), prereqName)))
            _prereq = null;
        else
            _prereq = LessonPlanSpellManager.instance.spells[(SpellType)Enum.Parse(typeof(SpellType), prereqName)];
    }

    public string getSpriteName()
    {
        return iconName;
    }

    public string getName()
    {
        return title;
    }

    public bool Equals(LessonPlanSpell spell)
    {
        // Two spells are equal when their spellType matches, and the argument must not be null.
        return spellType.Equals(spell.spellType);
    }
}
