/*
 * Keeps the on-screen list of notification banners in an NGUI table. Start builds a map from each
 * notification type to its prefab and its done-check helper, then tries to add the
 * unassigned-students and no-teachers banners. AddNotification reuses a live single-instance
 * banner, or creates the prefab under the table if its helper says the condition still holds.
 * Energy banners skip that check and are created once per call. Each add repositions the table,
 * and removal goes through the removeFromGrid coroutine.
 */
using UnityEngine;
using System.Collections.Generic;
using Notification;
using System.Linq;

public class NotificationPanel : PanelWithGrid {

    [Header("Notification Prefabs")]
    public GameObject unassignedStudentsPrefab;
    public GameObject noTeachersPrefab;
    public GameObject teacherPerSubjectPrefab;
    public GameObject unassignedTeachersPrefab;
    public GameObject teacherSpellPrefab;
    public GameObject teacherLaserPrefab;
    public GameObject cheatingBoltPrefab;

    [Header("Morphing")]
    public GameObject childPrefab;
    public GameObject pineapplePrefab;

    [Header("Scenario Notifications")]
    public GameObject ixmelixPrefab;

    [Header("School Quests")]
    public GameObject newSchoolQuestPrefab;
    public GameObject schoolQuestDonePrefab;
    public GameObject schoolQuestFailPrefab;
    public GameObject schoolQuestWonPrefab;

    [Header("Fruitbol")]
    public GameObject forfeitPrefab;
    public GameObject winFruitbolPrefab;

    [Header("Union")]
    public GameObject unionPrefab;
    public GameObject nonUnionPrefab;

    [Header("Table stuff")]
    public UITable table;
    public UIScrollView scrollView;

    /// <summary>
    /// Keyed by the concrete notification type. Both AddNotification and Notification.IsDone index
    /// it, so a type missing here throws KeyNotFoundException, and the map is null until Start
    /// runs.
    /// </summary>
    private Dictionary<System.Type, NotificationStruct> _notifications;

    public Dictionary<System.Type, NotificationStruct> notifications
    {
        get
        {
            return _notifications;
        }
    }

    protected override void Start()
    {
        _notifications = new Dictionary<System.Type, NotificationStruct>()
        {
            {typeof(NotificationUnassignedStudents), new NotificationStruct(unassignedStudentsPrefab, new UnassignedStudentsHelper())},
            {typeof(NotificationNoTeachers), new NotificationStruct(noTeachersPrefab, new NotificationNoTeachersHelper())},
            {typeof(NotificationSubjects), new NotificationStruct(teacherPerSubjectPrefab, new NotificationSubjectsHelper())},
            {typeof(NotificationUnassignedTeachers), new NotificationStruct(unassignedTeachersPrefab, new UnassignedTeacherHelper())},
            {typeof(NotificationNoEnergySpell), new NotificationStruct(teacherSpellPrefab, new NotificationGenericHelper())},
            {typeof(NotificationNoEnergyLaser), new NotificationStruct(teacherLaserPrefab, new NotificationGenericHelper())},
            {typeof(NotificationIxmelix), new NotificationStruct(ixmelixPrefab, new IxmelixHelper())},
            {typeof(NotificationNewSchoolQuest), new NotificationStruct(newSchoolQuestPrefab, new NotificationGenericHelper())},
            {typeof(NotificationFailedSchoolQuest), new NotificationStruct(schoolQuestFailPrefab, new NotificationGenericHelper())},
            {typeof(NotificationWonSchoolQuest), new NotificationStruct(schoolQuestWonPrefab, new NotificationGenericHelper())},
            {typeof(NotificationPineapple), new NotificationStruct(pineapplePrefab, new NotificationGenericHelper())},
            {typeof(NotificationChild), new NotificationStruct(childPrefab, new NotificationGenericHelper())},
            {typeof(NotificationCheatingBolt), new NotificationStruct(cheatingBoltPrefab, new NotificationGenericHelper())},
            {typeof(NotificationForfeitFruitbol), new NotificationStruct(forfeitPrefab, new NotificationGenericHelper())},
            {typeof(NotificationWinFruitbol), new NotificationStruct(winFruitbolPrefab, new NotificationGenericHelper())},
            {typeof(NotificationUnion), new NotificationStruct(unionPrefab, new NotificationGenericHelper())},
            {typeof(NotificationNonUnion), new NotificationStruct(nonUnionPrefab, new NotificationGenericHelper())}
        };

        // These run only after the map is built. Each one adds nothing when its helper already
        // reports done; for example, with at least one teacher the no-teachers banner is skipped.
        AddNotification<NotificationUnassignedStudents>();
        AddNotification<NotificationNoTeachers>();
    }

    public T AddNotification<T>() where T : Notification.Notification
    {
        // Looks for an existing row that has a T component and is single-instance. Multi-instance
        // types never match, so each call for them adds a fresh banner. Null children are skipped.
        Transform child = table.GetChildList().FirstOrDefault(n => n != null && n.GetComponent<T>() != null && n.GetComponent<T>().ThereCanOnlyBeOne());
        T prefab = (child == null)? null : child.GetComponent<T>();
        if (prefab == null)
        {
            // The helper is consulted only when no instance was found; if the condition is already
            // done, the method returns null, so callers must handle null.
            if (_notifications[typeof(T)].helper.isDone())
            {
                return null;
            }
            else
            {
                T note = NGUITools.AddChild(table.gameObject, _notifications[typeof(T)].prefab).GetComponent<T>();
                Reset();
                return note;
            }
        }
        else
        {
            // The existing instance is returned instead of a duplicate. For panel-shower banners
            // this reruns CheckCondition, which may queue its removal.
            prefab.ResetNotificationOnAdd();
            return prefab;
        }
    }

    /// <summary>
    /// Creates a banner on every call with no duplicate or helper check, so two calls for the same
    /// teacher give two banners.
    /// </summary>
    public void AddEnergyNotification(Teacher teacher, bool isSpell)
    {
        if (isSpell)
        {
            NotificationNoEnergySpell nNoEnergySpell = NGUITools.AddChild(table.gameObject, teacherSpellPrefab).GetComponent<NotificationNoEnergySpell>();
            nNoEnergySpell.SetAgent(teacher);
        }
        else
        {
            NotificationNoEnergyLaser nNoEnergyLaser = NGUITools.AddChild(table.gameObject, teacherLaserPrefab).GetComponent<NotificationNoEnergyLaser>();
            nNoEnergyLaser.SetAgent(teacher);
        }
        Reset();
    }

    public void DestroyEntry(Notification.Notification note)
    {
        // Removal runs as a coroutine, so the row is not gone right after this call returns.
        StartCoroutine(removeFromGrid(note.gameObject, table));
    }

    public void RemoveTypeOf<T>() where T : Notification.Notification
    {
        // Every row whose Notification is a T, subclasses included, is removed. For example,
        // RemoveTypeOf<NotificationUnion>() also removes NotificationNonUnion rows, and rows
        // without a Notification are filtered out.
        List<T> notes = table.GetChildList().Select(t => t.GetComponent<Notification.Notification>()).Where(n => n is T).Select(n => (T)n).ToList();
        notes.ForEach(n => DestroyEntry(n));
    }

    private void Reset()
    {
        // Lays out the table rows again after a child has been added.
        table.Reposition();
    }

    /// <summary>
    /// Pairs a banner prefab with the helper that decides whether its condition has cleared.
    /// </summary>
    public struct NotificationStruct {
        public GameObject prefab;
        public INotificationHelper helper;

        public NotificationStruct(GameObject prefab, INotificationHelper helper)
        {
            this.prefab = prefab;
            this.helper = helper;
        }
    }

}
