/*
 * Random names from the lists in Data/<language>/ChildData: firstnames_m.txt, firstnames_f.txt and
 * lastnames.txt, one name a line.
 */
using UnityEngine;

public static class NameGenerator
{
    /// <summary>
    /// The first name comes from either list, as the caller does not know the gender.
    /// </summary>
    public static Name generate()
    {
        string firstNames = Random.Range(0, 2) == 0 ? "firstnames_m.txt" : "firstnames_f.txt";
        return new Name(Util.getRandomLine(Localizer.GetChildData(firstNames)), GetRandomLastName());
    }

    public static string GetRandomLastName()
    {
        return Util.getRandomLine(Localizer.GetChildData("lastnames.txt"));
    }
}
