/*
 * Rebuilds a level when its scene starts. It chooses between a new level, a fresh restart of a
 * level and a saved game by inspecting ES2 save-file tags and comparing scenario indices. Only a
 * saved game whose index matches runs the long restore sequence. That sequence goes through
 * teachers, pineapples and children, then the second passes, which read the children already
 * spawned, then the buses, quests, desks, scenario data and money. Fresh saves set
 * Util.ignoreFirstSave, and LoadMisc clears it at the end of a saved-game restore.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ChildAttributes;
using System;
using Scenario;
using UnityEngine.SceneManagement;
using Fruitbol;

public class Loader : MonoBehaviour
{
    public enum LoadType
    {
        newGame,
        loadedGame,
        freshLevel
    }

    /// <summary>
    /// Evaluated again on every read, each time querying the save file. With no file it is a new
    /// game. A "freshLevel_index" tag marks a fresh restart. Any other existing file counts as a
    /// saved game.
    /// </summary>
    public static LoadType loadType
    {
        get
        {
            if(!ES2.Exists(Util.saveFile)) return(LoadType.newGame);
            if(ES2.GetTags(Util.saveFile).Contains("freshLevel_index")) return(LoadType.freshLevel);
            return(LoadType.loadedGame);
        }
    }

    void Start()
    {
        Load();
    }

    public static void NewGame()
    {
        // Deletes the save file, so the next loadType read reports newGame.
        ES2.Delete(Util.saveFile);
        ScenarioManager.Reset();
    }

    public static void RestartLevel()
    {
        // The saved data and the Loading scene both take the current scenario's level.
        SaveFreshLevel();
        LoadNewLevel();
    }

    // Doesn't actually touch scenario info - this is controlled by what the game is doing, not the user.
    public static void ScenarioMetaData()
    {
        ScenarioManager.Load();
    }

    public static void SaveFreshLevel()
    {
        // The existing save is deleted first, so the file holds only the fresh-level data written
        // next.
        ES2.Delete(Util.saveFile);
        ScenarioManager.SaveFresh();
        Util.ignoreFirstSave = true;
        Debug.Log("Saved fresh level " + ScenarioManager.currentScenario.GetIndex());
    }

    private static void LoadFreshLevel()
    {
        ScenarioManager.LoadFresh();
        Debug.Log("Loaded fresh level " + ScenarioManager.currentScenario.GetIndex());
    }

    private static void LoadNewLevel()
    {
        LoadingScreen.scene = ScenarioManager.currentScenario.GetLevel();
        SceneManager.LoadScene("Loading");
    }

    private static void MetaLoadNewLevel()
    {
        Debug.Log("loaded a new level");
        // Students are enrolled before the scenario starts, and the fresh snapshot taken
        // afterwards captures the level's opening state for a later RestartLevel.
        StudentManager.instance.enrollMany();
        ScenarioManager.currentScenario.Start();
        // Save a fresh version of this level ASAP
        SaveFreshLevel();

    }

    private static void MetaLoadFreshLevel()
    {
        LoadFreshLevel();
        StudentManager.instance.enrollMany();
        ScenarioManager.currentScenario.Start();
    }

    // Based on the information we have saved in our metadata file and the loaded configuration, figure out the following:
    // 1. Are we loading a fresh level (i.e. a level that was reloaded due to the player failing) or are we starting a new level/picking up an existing level?
    // 2. Which save state should we be loading from? 
    private static void Load()
    {
        // The saved-game path only falls through to the restore steps below when the indices
        // match. Every other branch returns after a new-level or fresh-level setup.
        if (loadType.Equals(LoadType.loadedGame))
        {
            int loadedScenario = ScenarioManager.currentScenario.GetIndex();
            int selectedSaveIndex = ScenarioManager.instance.GetLoadedIndex();

            if (loadedScenario == selectedSaveIndex)
            {
                ScenarioMetaData();
            }

            // If the save data and the level data that has been explicitly loaded don't match, just do a new game load.
            else
            {
                MetaLoadNewLevel();
                return;
            }
        }
        else if (loadType.Equals(LoadType.freshLevel))
        {
            int loadedScenario = ScenarioManager.currentScenario.GetIndex();
            int selectedScenario = ScenarioManager.instance.GetFreshIndex();

            // A fresh-level save for another scenario is discarded in favour of a new-level setup.
            if (loadedScenario == selectedScenario)
            {
                MetaLoadFreshLevel();
                return;
            }

            // If the save data and the level data that has been explicitly loaded don't match, just do a new game load.
            else
            {
                MetaLoadNewLevel();
                return;
            }
        }
        // This is presumably where we want to go by default.
        else
        {
            MetaLoadNewLevel();
            return;
        }
        Debug.Log("Loading saved level " + ScenarioManager.currentScenario.GetIndex());
        LoadTeachers();
        // Pineapples and children are spawned inactive here. The second passes below iterate
        // StudentManager.instance.children, so they need these spawns done first.
        LoadPineapples();
        LoadChildren();

        SecondPassChildAttributes();
        SecondPassChildQuests();
        SecondPassChildMinorQuest();
        LoadTimeManager();
        LoadBuses();
        LoadSchoolQuests();
        LoadDesks();
        LoadScenarioEarly();
        LoadMoney();
        LoadInfluence();
        LoadScenarioLate();
        LoadSpecialFaculty();
        LoadFruitbol();
        LoadStats();
        LoadMisc();
        CheckSchedule();
    }

    private static void LoadTimeManager()
    {
        TimeManager.instance.Load();
        // Whatever event the saved data held, a loaded game resumes at SchoolOpen.
        TimeManager.instance.currentEvent = SchoolEventType.SchoolOpen;
    }

    private static void LoadMisc()
    {
        // The new-day fanfare plays here rather than through the Lunch event.
        BellManager.instance.ForceFanfare();
        FindObjectOfType<Clock>().Set();
        PanelManager.instance.budgetLabel.Load();
        // Clears the flag that SaveFreshLevel set.
        Util.ignoreFirstSave = false;
        PanelManager.instance.notificationPanel.AddNotification<Notification.NotificationUnassignedStudents>();
        PanelManager.instance.notificationPanel.AddNotification<Notification.NotificationUnassignedTeachers>();
        PanelManager.instance.notificationPanel.AddNotification<Notification.NotificationSubjects>();
        PanelManager.instance.notificationPanel.AddNotification<Notification.NotificationNoTeachers>();
        Gym gym = FindObjectOfType<Gym>();
        // The score is cleared only when the scene contains a Gym.
        if(gym != null) gym.ClearScore();
    }

    #region private methods

    private static void CheckSchedule()
    {
        // A student fails the check when the same classroom appears in two blocks of their
        // schedule. For example, Math in two blocks makes the second HashSet.Add return false.
        bool hitError = false;
        foreach(Student s in StudentManager.instance.students)
        {
            HashSet<Classroom> room = new HashSet<Classroom>();
            Dictionary<Block, Classroom> schedule = s.GetSchedule();
            foreach (Block b in schedule.Keys)
            {
                if(!room.Add(schedule[b]))
                {
                    hitError = true;
                }
            }
        }

        if(hitError)
        {
            Debug.LogWarning("scheduling error. Attempting to reassign.");
            // Reassigns every student, then repeats the same check only to log any duplicate still
            // left.
            ClassWarfare.instance.assignStudents();
            foreach (Student s in StudentManager.instance.students)
            {
                HashSet<Classroom> room = new HashSet<Classroom>();
                Dictionary<Block, Classroom> schedule = s.GetSchedule();
                foreach (Block b in schedule.Keys)
                {
                    if (!room.Add(schedule[b]))
                    {
                        Debug.LogError("that didn't work!");
                    }
                }
            }
        }
    }

    private static void LoadTeachers()
    {
        List<string> TeacherTags = ES2.LoadList<string>(GetTags("teacher"));
        foreach (string s in TeacherTags)
        {
            int id = GetID(s);
            // Contains is case-sensitive. The gender check here uses lowercase "alter", while
            // LoadSpecialFaculty tests "Alter".
            Gender gender = s.Contains("alter") ? Gender.m : Gender.f;
            bool union = s.Contains("union");
            TeacherManager.instance.LoadTeacher(gender, id, union);
        }
        TeacherManager.instance.Load();
    }

    private static void LoadSpecialFaculty()
    {
        List<string> SpecialFacultyTags = ES2.LoadList<string>(GetTags("specialFaculty"));
        foreach (string s in SpecialFacultyTags)
        {
            SpecialFaculty.SpecialFacultyType t;
            if (s.Contains("coach"))
            {
                t = SpecialFaculty.SpecialFacultyType.gymCoach;
            }
            else if (s.Contains("librarian"))
            {
                t = SpecialFaculty.SpecialFacultyType.librarian;
            }
            else if (s.Contains("vicePrincipal"))
            {
                t = SpecialFaculty.SpecialFacultyType.vicePrincipal;
            }
            else
            {
                // Any tag matching none of the earlier substrings becomes a police officer.
                t = SpecialFaculty.SpecialFacultyType.policeOfficer;
            }
            Gender gender = s.Contains("Alter") ? Gender.m : Gender.f;
            SpecialFacultyManager.instance.Load(t, gender);
        }
    }

    private static void LoadPineapples()
    {
        StudentManager.instance.SetPrefabPositions();
        List<string> PineappleTags = ES2.LoadList<string>(GetTags("pineapple"));
        foreach (string s in PineappleTags)
        {
            int id = GetID(s);
            // Gender is not read from the save but drawn at random, with values above 0.5 giving
            // male.
            Gender gender = UnityEngine.Random.Range(0f, 1f) > 0.5f ? Gender.m : Gender.f;
            Pineapple newPineapple = StudentManager.instance.SpawnPineapple(gender, true);
            newPineapple.Load(id);
            newPineapple.gameObject.SetActive(false);
        }
    }

    private static void LoadChildren()
    {
        // Children are stored as a dictionary from tag to mesh data, so each child is respawned
        // with its saved mesh.
        Dictionary<string, ChildMeshData> ChildTags = ES2.LoadDictionary<string, ChildMeshData>(GetTags("child"));
        foreach (string s in ChildTags.Keys)
        {
            Gender gender = s.Contains("seth") ? Gender.m : Gender.f;
            ChildMeshData meshData = ChildTags[s];
            int id = GetID(s);
            Child newChild = StudentManager.instance.SpawnChild(gender, meshData, true);
            newChild.Load(id);
            // Attributes are loaded per child here, and their SecondPass runs only after every
            // child exists.
            newChild.LoadAttributes();
            newChild.gameObject.SetActive(false);
        }
    }

    private static void SecondPassChildQuests()
    {
        StudentManager.instance.children.ForEach(c => c.quest.SecondPass());
    }

    private static void SecondPassChildAttributes()
    {
        StudentManager.instance.children.SelectMany( c => c.attributes ).ToList().ForEach(a => a.SecondPass());
    }

    private static void SecondPassChildMinorQuest()
    {
        StudentManager.instance.children.ForEach(c => c.SetMinorQuest());
    }

    private static void LoadMoney()
    {
        Money.instance.Load();
    }

    private static void LoadInfluence()
    {
        Influence.instance.Load();
    }

    private static void LoadDesks()
    {
        List<string> DeskTags = ES2.LoadList<string>(GetTags("desk"));
        foreach (string s in DeskTags)
        {
            int id = GetID(s);
            // First throws InvalidOperationException if no existing desk has the saved uniqueID.
            DeskManager.instance.desks.First(d => d.uniqueID == id).Load(id);
        }
    }

    private static void LoadScenarioEarly()
    {
        ScenarioManager.currentScenario.LoadDataEarly();
    }

    private static void LoadScenarioLate()
    {
        ScenarioManager.currentScenario.LoadDataLate();
    }

    private static void LoadSchoolQuests()
    {
        List<string> QuestTags = ES2.LoadList<string>(GetTags("schoolQuest"));
        
        // Only logs each save-file tag containing that substring, and does not affect what is
        // loaded.
        ES2.GetTags(Util.saveFile).Where(t => t.Contains("queer")).ToList().ForEach(t => Debug.Log(t));
        foreach (string s in QuestTags)
        {
            string tag = Util.saveFile + "?tag=" + s;
            string[] split = s.Split('_');
            // The second underscore-separated part of the tag must be a type name that
            // Type.GetType can resolve, or questClass is null and CreateInstance throws.
            Type questClass = Type.GetType(split[1]);

            object q = Activator.CreateInstance(questClass);
            MethodInfo method = typeof(ES2).GetMethod("Load", new[] { typeof(string) });
            MethodInfo generic = method.MakeGenericMethod(questClass);
            // Calls the generic ES2.Load<T>(string) for the quest's runtime type through
            // reflection. The static method ignores the instance passed as target.
            SchoolQuests.SchoolQuest quest = (SchoolQuests.SchoolQuest)generic.Invoke(q, new object[] { tag });

            // Quests are registered under the child each one returns.
            SchoolQuestManager.instance.activeEvents.Add(quest.getChild(), quest);
        }
    }

    private static void LoadBuses()
    {
       List<string> BusTags = ES2.LoadList<string>(GetTags("buses"));
        foreach (string s in BusTags)
        {
            int id = GetID(s);
            BusManager.instance.LoadBus(id);
        }
        // Arrive is called once, after all saved buses are loaded.
        BusManager.instance.Arrive();
    }

    private static void LoadStats()
    {
        StatsManager.instance.Load();
    }

    private static void LoadFruitbol()
    {
        if(FruitbolManager.instance != null )
        {
            FruitbolManager.instance.Load();
        }
    }

    private static string GetTags(string filler)
    {
        // For example "teacher" gives the save file path followed by "?tag=teacherTags".
        return Util.saveFile + "?tag=" + filler + "Tags";
    }

    private static int GetID(string tag)
    {
        string[] split = tag.Split('_');
        // Parses the text after the last underscore, so a tag "x_12" yields 12. A tag without an
        // underscore is parsed whole, and int.Parse throws on non-numeric text.
        return int.Parse(split[split.Length - 1]);
    }
    #endregion
}
