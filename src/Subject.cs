/*
 * Describes one school subject by sprite name, display symbol, localization tag and type. Its
 * names come from the localizer and its colors from the color manager.
 */
using UnityEngine;
using System;

[Serializable]
public class Subject : IEquatable<Subject>
{
    public string spriteName;
    public string symbol;
    public string lookupTag;
    public SubjectType subjectType;

    public Subject(string lookupTag, string spriteName, string symbol, SubjectType subjectType)
    {
        this.lookupTag = lookupTag;
        this.spriteName = spriteName;
        this.symbol = symbol;
        this.subjectType = subjectType;
    }

    public string getSpriteName()
    {
        return spriteName;
    }

    public string getName()
    {
        return Localizer.LookUp(lookupTag);
    }

    public Color getColor()
    {
        return ColorManager.colorBySubject(this);
    }

    public string getColoredName()
    {
        Color c = ColorManager.colorBySubject(this);

        return ColorManager.ColorSomeWords(symbol + " " + name, c);
    }

    /// <summary>
    /// Two subjects are equal when their subject types match, whatever their tags or symbols; a
    /// null argument throws NullReferenceException.
    /// </summary>
    public bool Equals(Subject subject)
    {
        return subjectType.Equals(subject.subjectType);
    }

    public string name
    {
        get
        {
            return Localizer.LookUp(lookupTag);
        }
    }
}
