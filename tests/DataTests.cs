using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xunit;

public class DataTests
{
    static readonly string src = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../src"));

    // Every literal that src/ passes to LookUp, as the full key it becomes: Localizer's own calls as they
    // stand, the class-local wrappers (child quests, scenarios, budget panel, stats) with their prefixes.
    [Fact]
    public void EveryKeyTheCodeLooksUpIsInTheTable()
    {
        var missing = new List<string>();
        foreach (string file in Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories))
        {
            string[] prefixes = Prefixes(Path.GetFileNameWithoutExtension(file).Split('.').Last());
            foreach (Match m in Regex.Matches(File.ReadAllText(file), @"(Localizer\.)?\bLookUp\(""([^""]+)""\s*[,)]"))
                foreach (string prefix in m.Groups[1].Success ? new[] { "" } : prefixes)
                {
                    string key = prefix + m.Groups[2].Value;
                    try { Localizer.LookUp(key, true); }
                    catch (Exception) { missing.Add(key); }
                }
        }
        Assert.Empty(missing);
    }

    // The prefixes a class's own LookUp puts before its tags; an abstract scenario's, those of every scenario.
    static string[] Prefixes(string className)
    {
        Type[] types = typeof(Localizer).Assembly.GetTypes();
        Type type = types.FirstOrDefault(t => t.Name == className);
        if (type == null) return new[] { "" };
        if (typeof(ChildQuest).IsAssignableFrom(type) && !type.IsAbstract)
            return new[] { "child_quest_" + Tag(type, "GetLookupTag") + "_" };
        if (typeof(Scenario.Scenario).IsAssignableFrom(type))
            return types.Where(t => type.IsAssignableFrom(t) && !t.IsAbstract)
                .Select(t => "scenario_" + Tag(t, "GetLocalizationTag") + "_").ToArray();
        if (type == typeof(BudgetPanel)) return new[] { "budget_panel_" };
        if (type == typeof(StatsManager)) return new[] { "stats_" };
        return new[] { "" };
    }

    static string Tag(Type type, string method)
    {
        object instance = RuntimeHelpers.GetUninitializedObject(type);
        return (string)type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(instance, null);
    }
}
