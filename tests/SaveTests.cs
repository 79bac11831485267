/*
 * Saves a Money component holding 1234 added fruitcoins and one budget report, loads a second,
 * separate Money component, and checks that its fruitcoins and report list equal the first's.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveTests
{
    [Fact]
    public void MoneyAndItsReportsLoadBackAsSaved()
    {
        // A new folder name for each run, so the load cannot pick up a save that another test left
        // behind.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid()));
        var money = new GameObject("money").AddComponent<Money>();
        money.IncrementFruitcoins(1234);
        var report = new BudgetReport(new DateTime(2016, 9, 5), 80, 200, -300, -40, 2, -10, -500, -150, -75, 24);
        money.budgetReports.Add(report);
        money.Save();

        var loaded = new GameObject("loaded").AddComponent<Money>();
        loaded.Load();

        Assert.Equal(money.fruitcoins, loaded.fruitcoins);
        Assert.Equal(new List<BudgetReport> { report }, loaded.budgetReports);
    }
}
