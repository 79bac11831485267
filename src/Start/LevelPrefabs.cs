/*
 * The templates a level scene's code instantiates (students, teachers with their spell effects, special faculty,
 * the bus, laser beams, UI entries and notification banners), and Wire, which gives the still-empty inspector
 * fields of the game's components what the scene file would hold: clips, materials, sub-objects named after the
 * field, entry templates, and empty lists and arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static SceneKit;

public static class LevelPrefabs
{
    // Entry and banner templates, by "Class.field" or field: the component the template carries (with a button to click it by).
    static readonly Dictionary<string, string> entries = (
        "HiringPanel.entryPrefab=HiringEntry StudentManagerPanel.entryPrefab=StudentEntry SpecialRoomsPanel.entryPrefab=SpecialRoomsEntry " +
        "HomeEventPanel.entryPrefab=HomeEventEntry SpecialFacultyManagerPanel.entryPrefab=SpecialFacultyEntry KeyBindingsPanel.entryPrefab=KeyBindingEntry " +
        "KeyBindingsPanel.headerPrefab=UILabel PinPanel.childPrefab=ChildPinPanelEntry PinPanel.teacherPrefab=TeacherPinPanelEntry " +
        "PinPanel.specialFacultyPrefab=SpecialFacultyPinEntry TeacherManagerPanel.teacherEntryPrefab=TeacherEntry RechargePanel.teacherEntryPrefab=RechargeEntry " +
        "childPerAttributeEntryPrefab=ChildAttributeEntry childSocAttributeEntryPrefab=ChildSocialAttributeEntry slotPrefab=SupplySpellSlot " +
        "spellEntryPrefab=SpellEntry laserEntryPrefab=LaserEntry phonePrefab=FailedPhoneCallEntry supplyPrefab=SupplyPanelEntry " +
        "reportButtonPrefab=PastReportsEntry fruitbolChangeEntryPrefab=Fruitbol.FruitbolChangeEntry speechBubblePrefab=SpeechBubble " +
        "deskIconPrefab=StudentDeskIcon arrowPrefab=TutorialArrowUI schedulingPanelPrefab=ClassroomSchedulingPanel classroomPanelPrefab=ClassroomPanel " +
        "flyingTextPrefab=FlyingText flyingTextEnergyPrefab=FlyingTextWithIcon " +
        "NotificationPanel.unassignedStudentsPrefab=UnassignedStudents NotificationPanel.noTeachersPrefab=NoTeachers NotificationPanel.teacherPerSubjectPrefab=Subjects " +
        "NotificationPanel.unassignedTeachersPrefab=UnassignedTeachers NotificationPanel.teacherSpellPrefab=NoEnergySpell NotificationPanel.teacherLaserPrefab=NoEnergyLaser " +
        "NotificationPanel.cheatingBoltPrefab=CheatingBolt NotificationPanel.childPrefab=Child NotificationPanel.pineapplePrefab=Pineapple NotificationPanel.ixmelixPrefab=Ixmelix " +
        "NotificationPanel.newSchoolQuestPrefab=NewSchoolQuest NotificationPanel.schoolQuestDonePrefab=WonSchoolQuest NotificationPanel.schoolQuestFailPrefab=FailedSchoolQuest " +
        "NotificationPanel.schoolQuestWonPrefab=WonSchoolQuest NotificationPanel.forfeitPrefab=ForfeitFruitbol NotificationPanel.winFruitbolPrefab=WinFruitbol " +
        "NotificationPanel.unionPrefab=Union NotificationPanel.nonUnionPrefab=NonUnion")
        .Split(' ').Select(e => e.Split('=')).ToDictionary(e => e[0], e => e[0].StartsWith("NotificationPanel.") ? "Notification.Notification" + e[1] : e[1]);

    // Managers whose component fields are templates of props they instantiate, not parts of the scene.
    static readonly string[] propManagers = { "SpellPropsManager", "MiscPropsManager" };

    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    public static GameObject Template(GameObject go)
    {
        Wire(go);
        return Host.Prefab(go);
    }

    // A student: the agent with its UI on the root, a "mesh" child with the Animator and the animation.
    public static GameObject Student(string name, Type agent, Type ui, params Type[] animation)
    {
        var go = Make(name, null, agent, ui);
        var student = go.GetComponent<Student>();
        go.GetComponent<SchoolAgentUI>().agent = student;   // as the prefab holds it, before the UI's Start: a pupil first seen as it steps off a bus
        student.mesh = Make("mesh", go.transform, new[] { typeof(Animator) }.Concat(animation).ToArray()).transform;
        student.mesh.GetComponent<StudentAnimation>().student = student;
        student.mesh.GetComponent<Animator>().controller = new Dictionary<string, string> { { "sit", "sit" }, { "unseat", "idle" } };
        return Template(go);
    }

    // A teacher: the agent, and on its "mesh" child the Animator, the rig and every spell's animation.
    public static GameObject Teacher(string name, Type agent, string rig)
    {
        var go = Make(name, null, agent);
        var teacher = go.GetComponent<Teacher>();
        teacher.mesh = Make("mesh", go.transform, typeof(Animator), typeof(TeacherRig), typeof(IronicSchenectedy), typeof(ChandrasekharLimit),
            typeof(InvisibleHandSpell), typeof(Redd_Pra_LaundeyatSpell), typeof(Aquilizer), typeof(Trigonomancy), typeof(Weterologi)).transform;
        var animator = teacher.mesh.GetComponent<Animator>();
        animator.state = rig + "_idle";
        foreach (var spell in new[] { "laser", "throw", "fizzle", "televiser", "memorizer", "trigonomancy", "weterologi", "quantification", "ironic",
            "invisible", "iambic", "covalency", "chandrasekhar", "aquilizer", "laundeyat" })
        {
            animator.controller[spell] = rig + "_" + spell;
            animator.controller[rig + "_" + spell] = rig + "_idle";
        }
        animator.events[rig + "_quantification"] = new[] { "fadeInPrimitives", "primitivesGlowAndOrbit", "energyRings", "nova" };
        animator.events[rig + "_iambic"] = new[] { "IambicSynecdoche_StartEffect" };
        animator.events[rig + "_fizzle"] = new[] { "Fizzle" };
        return Template(go);
    }

    // A special faculty member (or a boller, with no rig): the agent with its parts, and a "mesh" child with the Animator and the rig.
    public static GameObject Faculty(string name, Type rig, params Type[] parts)
    {
        var go = Make(name, null, parts.Concat(new[] { typeof(ExtentsDisintegrationEffect), typeof(AppearCenterOutEffect) }).ToArray());
        go.GetComponent<SchoolAgent>().mesh = Make("mesh", go.transform, new[] { typeof(Animator), rig }.Where(t => t != null).ToArray()).transform;
        return Template(go);
    }

    // The bus: Bus on the root; its body carries the BusAnimator, the sound and the side wipe that lets students off.
    public static GameObject Bus()
    {
        var bus = Make("bus", null).AddComponent<Bus>();
        bus.busAnimator = Make("body", bus.transform, typeof(Animator), typeof(AudioSource), typeof(MeshRenderer), typeof(SideWipeEffect)).AddComponent<BusAnimator>();
        bus.busAnimator.animator = bus.busAnimator.GetComponent<Animator>();
        bus.busAnimator.audioSource = bus.busAnimator.GetComponent<AudioSource>();
        var wipe = bus.busAnimator.GetComponent<SideWipeEffect>();
        wipe.sequenceTriggers = new[] { 0f, 0.25f, 0.75f, 1f };
        wipe.objectsAtVanishingPoint = new[] { Make("rift", bus.transform) };
        return Template(bus.gameObject);
    }

    public static List<GameObject> Lasers()
    {
        return new[] { typeof(NegatoryLaserBeam), typeof(PineappleLaserBeam), typeof(UnfrienderLaserBeam), typeof(LaserUI.LaserBeamGeneric) }
            .Select(t => Template(Make(t.Name, null, t))).ToList();
    }

    public static GameObject Plain(string name, params Type[] components)
    {
        return Template(Make(name, null, components));
    }

    // Fills the still-empty inspector fields of the game's components under root, as the scene file would.
    public static void Wire(GameObject root)
    {
        var queue = new Queue<Component>(root.GetComponentsInChildren<Component>(true));
        while (queue.Count > 0)
        {
            var c = queue.Dequeue();
            if (c is Renderer r && r.sharedMaterial == null) r.sharedMaterial = new Material(Shader.Find("Standard")) { name = c.name };
            if (c.GetType().Assembly != typeof(LevelPrefabs).Assembly) continue;
            for (var type = c.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
                foreach (var f in type.GetFields(Fields))
                    if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(HideInInspector)) && !f.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        object value = f.GetValue(c), made = Fill(c, type.Name + "." + f.Name, f.Name, f.FieldType, value, queue);
                        if (made != null && made != value) f.SetValue(c, made);
                    }
        }
    }

    static object Fill(Component owner, string key, string name, Type type, object value, Queue<Component> queue)
    {
        var element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
        if (element != null)
        {
            var list = value as IList;
            if (list != null && list.Count > 0) return null;
            var one = element == typeof(AudioClip) || element == typeof(Material) ? Fill(owner, key, name, element, null, queue) : null;
            if (type.IsArray)
            {
                var array = Array.CreateInstance(element, one == null ? 0 : 1);
                if (one != null) array.SetValue(one, 0);
                return array;
            }
            list = list ?? (IList)Activator.CreateInstance(type);
            if (one != null) list.Add(one);
            return list;
        }
        if (value is UnityEngine.Object o ? o != null : value != null) return null;
        if (type == typeof(AudioClip)) return Clip(name);
        if (type == typeof(Material)) return new Material(Shader.Find("Standard")) { name = name };
        string entry;
        if (type == typeof(GameObject) && (entries.TryGetValue(key, out entry) || entries.TryGetValue(name, out entry)))
        {
            var template = Make(GameType(entry).Name, null, typeof(BoxCollider), typeof(UIButton), GameType(entry));
            if (entry == "PastReportsEntry") Add<UILabel>("Label", template.transform);   // the entry writes its date into the label among its children
            return Template(template);
        }
        if (type == typeof(GameObject) && name.StartsWith("btn")) return Made(Button(name, owner.transform, null, null).gameObject, queue);
        if (type == typeof(GameObject)) return name.EndsWith("Prefab") ? null : Made(Make(name, owner.transform), queue);
        if (type == typeof(Transform)) return Make(name, owner.transform).transform;
        if (type == typeof(UIWidget) && name == "bg") type = typeof(UISprite);   // a panel's background is a sprite
        if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || typeof(SchoolAgent).IsAssignableFrom(type) || typeof(SchoolRoom).IsAssignableFrom(type)) return null;
        for (var p = owner.transform; p != null; p = p.parent)
        {
            var above = p.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
            if (above != null) return above;
        }
        var go = Make(name, owner.transform, type);
        if (type == typeof(TeacherBar)) Add<UILabel>("txt", go.transform);   // the bar finds its label among its children
        if (propManagers.Contains(owner.GetType().Name)) Host.Prefab(go);
        Made(go, queue);
        return Part(go, type);
    }

    static GameObject Made(GameObject go, Queue<Component> queue)
    {
        foreach (var c in go.GetComponentsInChildren<Component>(true)) queue.Enqueue(c);
        return go;
    }

    public static Component Part(GameObject go, Type type)
    {
        return go.GetComponents<Component>().First(type.IsInstanceOfType);
    }

    public static Type GameType(string name)
    {
        return typeof(LevelPrefabs).Assembly.GetType(name) ?? typeof(UILabel).Assembly.GetType(name);
    }
}
