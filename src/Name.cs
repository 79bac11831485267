/*
 * A student's first and last name.
 */
using System;

[Serializable]
public class Name
{
    public string first;
    public string last;

    public Name(string first, string last)
    {
        this.first = first;
        this.last = last;
    }

    /// <summary>
    /// Joins the two parts with one space, so "A" and "B" give "A B"; a null part reads as empty.
    /// </summary>
    public override string ToString()
    {
        return first + " " + last;
    }
}
