/*
 * Drives a fresh player through the game by scripted clicks, keys and waits, then checks the
 * loaded scene, the on-screen clock and the events the singleton time manager raises. Handlers are
 * attached before time is sped up, so every event raised during the fast-forward is recorded in
 * order. Both tests end by requiring an empty error log.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void ANewUserReachesALevelThroughTheMapAndLivesASchoolDay()
    {
        Play.NewUser(tutorials: false);
        Play.Type("click UI Root/Menu/btnMap", "click UI Root/Map/map/Midvale", "click UI Root/Scenario/btnPlay", "wait 4");
        Assert.Equal("Midvale", SceneManager.GetActiveScene().name);
        Assert.Equal("Monday, 9/5/2016", Play.Shown("UI Root/Clock/txt"));

        var events = new List<SchoolEventType>();
        bool sunset = false;
        // Subscribed before fast-forwarding, so the list collects the day's school events in the
        // order they are raised.
        TimeManager.instance.newEvent += () => events.Add(TimeManager.instance.currentEvent);
        TimeManager.instance.Sunset += () => sunset = true;
        Play.Type("click UI Root/SpeedSelector/btnFastForward", "wait 2400");

        Assert.Equal(new[] { SchoolEventType.SchoolOpen, SchoolEventType.ClassEnd, SchoolEventType.BlockA, SchoolEventType.SchoolClose }, events);
        Assert.True(sunset);
        Assert.Equal("You won!", Play.Shown("UI Root/endScreen/txtDeclaration"));
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void TheClockRunsThroughTheNightToTheNextDaysSunrise()
    {
        Play.NewUser("Frederick", tutorials: false);
        var raised = new List<string>();
        TimeManager.instance.Sunset += () => raised.Add("Sunset " + TimeManager.instance.scaledRealTime.ToString("ddd HH:mm"));
        TimeManager.instance.Sunrise += () => raised.Add("Sunrise " + TimeManager.instance.scaledRealTime.ToString("ddd HH:mm"));
        // Records only once both the sunset and sunrise entries exist, so it captures the first
        // school event of the next day.
        TimeManager.instance.newEvent += () => { if (raised.Count == 2) raised.Add(TimeManager.instance.currentEvent.ToString()); };
        Play.Type("click UI Root/SpeedSelector/btnFastForward");
        // At most 1200 waits of 5, ending early as soon as all three entries are present.
        for (int i = 0; i < 1200 && raised.Count < 3; i++) Play.Type("wait 5");

        Assert.Equal(new[] { "Sunset Mon 18:00", "Sunrise Tue 06:30", "SchoolOpen" }, raised);
        Assert.Equal("Tuesday, 11/29/2016", Play.Shown("UI Root/Clock/txt"));
        Assert.Equal("", Play.Errors());
    }
}
