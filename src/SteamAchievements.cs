/*
 * The game's hooks for Steam achievements. Nothing here reaches Steam and nothing adds this
 * component, so instance stays null and every caller skips its report.
 */
using System;
using Fruitbol;
using UnityEngine;

public class SteamAchievements : MonoBehaviour
{
    public static SteamAchievements instance;

    public Action OnBankruptcy;
    public Action OnBlock;
    public Action OnDisableTutorial;
    public Action OnHireFaculty;
    public Action OnMorph;
    public Action OnScenarioWin;
    public Action OnSunset;
    public Action<Team> OnFruitbolWin;
    public Action<Teacher, Child> OnLaser;
    public Action<Teacher> OnLearnSomething;
    /// <summary>
    /// The int is the number of new students the cast reached.
    /// </summary>
    public Action<Teacher, int> OnSpellCast;
}
