// Stand-in for the Unity player's loop: frames at a fixed step, messages by name, coroutines, scenes built by registered builders,
// Instantiate/Destroy, and the typed commands a player gives (click, hover, key, hold, set, wait, screen, quit; see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    // A widget the host can read for `screen` and set for `set PATH VALUE`.
    public interface IHostWidget
    {
        string HostText();
        bool HostSet(string value);
    }

    public static class Host
    {
        public static GameObject hovered;
        public static float tooltipDelay = 0.5f;

        internal static string activeScene = "";
        internal static bool quitRequested;
        internal static GameObject constructingOwner;

        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> copiedFields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> widgetFields = new Dictionary<Type, FieldInfo[]>();
        static int holding, serial, pendingFrame;
        static bool inFrame, sceneJustLoaded, tooltipShown;
        static string pendingScene;
        static AsyncOperation pendingOp;
        static double hoverStart;

        // ---- the game's start and the tests ----

        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

        public static void Run(TextReader input)
        {
            Settle();
            string line;
            while (!quitRequested && (line = input.ReadLine()) != null) Execute(line);
        }

        public static void Execute(string commandLine)
        {
            string line = commandLine.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            int space = line.IndexOf(' ');
            string cmd = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            Settle();
            try
            {
                switch (cmd)
                {
                    case "click": { var go = Resolve(rest); if (go != null) Click(go); break; }
                    case "hover": if (rest.Length == 0) { AsInput(Leave); Frame(); } else { var go = Resolve(rest); if (go != null) Hover(go); } break;
                    case "key": { var key = ParseKey(rest); Input.Press(key); if (key == KeyCode.Mouse1 && UICamera.isOverUI) RightClick(hovered); Frame(); Input.Release(key); break; }
                    case "hold":
                    {
                        int cut = rest.LastIndexOf(' ');
                        if (cut < 0) throw new FormatException("hold needs a key and seconds");
                        var key = ParseKey(rest.Substring(0, cut));
                        float seconds = float.Parse(rest.Substring(cut + 1), CultureInfo.InvariantCulture);
                        Input.Press(key);
                        Wait(seconds);
                        Input.Release(key);
                        break;
                    }
                    case "set": Set(rest); break;
                    case "wait": Wait(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                    case "screen": Console.Write(Screen()); break;
                    case "quit": quitRequested = true; break;
                    default: Debug.LogError("unknown command: " + cmd); break;
                }
            }
            catch (FormatException e) { Debug.LogError(cmd + ": " + e.Message); }
            Settle();
        }

        // What `screen` prints: the active scene's name, then `path: text` for each widget of the active objects, in hierarchy order.
        public static string Screen()
        {
            var sb = new StringBuilder();
            sb.AppendLine(activeScene);
            var roots = Roots().Select(r => r.transform).ToList();
            foreach (var root in roots) Print(root, Step(root, roots), sb);
            return sb.ToString();
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        // Frames until that much game time has passed; while the game is paused (timeScale 0) the frames count unscaled time.
        public static void Wait(float seconds)
        {
            float elapsed = 0f;
            for (int guard = 0; elapsed < seconds - 1e-4f && guard < 1000000; guard++)
            {
                Frame();
                elapsed += Time.deltaTime > 0 ? Time.deltaTime : Time.step;
            }
        }

        // Sends a message by name to every component of go, as Unity's SendMessage does.
        public static void SendMessage(GameObject go, string method, params object[] args)
        {
            if (go == null) return;
            // A message that no component handles is dropped silently here, unlike Unity's
            // SendMessage, which by default logs an error when the message has no receiver.
            foreach (var c in go.components.ToArray())
                if (!c.destroyed) Send(c, method, args ?? new object[0]);
        }

        // Marks go as a prefab asset: outside every scene (never awake, updated, found or listed); its clones are ordinary scene objects.
        public static GameObject Prefab(GameObject go)
        {
            bool was = go.activeInHierarchy;
            go.isPrefab = true;
            if (was) ActiveChanged(go, false);
            return go;
        }

        // ---- the frame ----

        static void Frame()
        {
            if (inFrame) return;
            inFrame = true;
            sceneJustLoaded = false;
            Time.frameCount++;
            Time.deltaTime = Time.step * Time.timeScale;
            Time.elapsed += Time.deltaTime;
            Time.realElapsed += Time.step;
            if (hovered != null && !tooltipShown && Time.realElapsed - hoverStart >= tooltipDelay - 1e-4f)
            {
                tooltipShown = true;
                SendMessage(hovered, "OnTooltip", true);
            }
            var snapshot = components.ToArray();
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once in each frame whose time scale is above zero,
                // unlike Unity, where the number of fixed steps in a frame follows the scaled time
                // that has passed, so a frame can have none, one or several.
                foreach (var c in snapshot) if (c.started && Runnable(c)) Call(c, c.onFixedUpdate);
                // Physics steps by at most the fixed step of game time, as the engine's do: more steps in a frame when time runs faster.
                int steps = (int)Math.Ceiling(Time.timeScale);
                for (int i = 0; i < steps; i++) Physics.Step(Time.deltaTime / steps, snapshot);
            }
            StartNew(snapshot);
            foreach (var c in snapshot) if (c.started && Runnable(c)) Call(c, c.onUpdate);
            Resume(false);
            StartNew(components.ToArray());   // what Update and the coroutines woke has its Start before another's LateUpdate meets it
            foreach (var c in snapshot) if (c.started && Runnable(c)) Call(c, c.onLateUpdate);
            Resume(true);
            Input.EndFrame();
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            if (pendingScene != null && (pendingOp == null || Time.frameCount > pendingFrame)) LoadNow(pendingScene);
            inFrame = false;
            Compact();
        }

        // After a scene is built, one frame runs (its Start and first Update) before the next command looks at it.
        static void Settle() { if (sceneJustLoaded && !quitRequested) Frame(); }

        static bool Runnable(Component c)
        {
            return !c.destroyed && c.awoken && (!(c is Behaviour b) || b.isEnabled) && c.owner.activeInHierarchy;
        }

        static void Call(Component c, Action message)
        {
            if (message == null) return;
            try { message(); }
            catch (Exception e) { LogException(e); }
        }

        static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        // Logged as Unity logs it: the message, then the game's part of the stack (the host's own frames left out).
        internal static void LogException(Exception e)
        {
            var trace = (e.StackTrace ?? "").Split('\n').Select(l => l.TrimEnd())
                .TakeWhile(l => !l.Contains(" UnityEngine.Host.") && !l.Contains(" System.Reflection."));
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", trace));
        }

        // ---- messages ----

        // The most-derived declaration of the method, whatever its access; with arguments, a declaration without parameters also takes the message.
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name, argc), out found)) return found;
            for (var k = type; k != null && found == null; k = k.BaseType)
                foreach (var m in k.GetMethods(Declared))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argc) { found = m; break; }
            if (found == null && argc > 0) found = FindMethod(type, name, 0);
            methods[(type, name, argc)] = found;
            return found;
        }

        static bool Send(Component c, string name, object[] args)
        {
            var m = FindMethod(c.GetType(), name, args.Length);
            if (m == null) return false;
            Invoke(c, m, args);
            return true;
        }

        static void Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                var result = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
                if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (Exception e) { LogException(e); }
        }

        static void Bind(Component c)
        {
            c.onUpdate = Message(c, "Update");
            c.onLateUpdate = Message(c, "LateUpdate");
            c.onFixedUpdate = Message(c, "FixedUpdate");
        }

        static Action Message(Component c, string name)
        {
            var m = FindMethod(c.GetType(), name, 0);
            if (m == null) return null;
            if (m.ReturnType == typeof(void)) return (Action)m.CreateDelegate(typeof(Action), c);
            return () => Invoke(c, m, null);
        }

        // ---- objects ----

        internal static void Register(GameObject go) { go.serial = ++serial; objects.Add(go); }

        internal static void Attach(GameObject go, Transform t) { t.owner = go; t.serial = ++serial; go.components.Add(t); }

        internal static Component NewComponent(GameObject go, Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
                throw new ArgumentException("Can't add component of type " + type.Name);
            var previous = constructingOwner;
            constructingOwner = go;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            finally { constructingOwner = previous; }
            c.owner = go;
            c.serial = ++serial;
            go.components.Add(c);
            components.Add(c);
            Bind(c);
            return c;
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = 0; i < objects.Count; i++) if (!objects[i].destroyed) yield return objects[i];
        }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            if (type == typeof(GameObject))
            {
                foreach (var go in LiveObjects()) if (go.activeInHierarchy) yield return go;
                yield break;
            }
            foreach (var go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                for (int i = 0; i < go.components.Count; i++)
                    if (!go.components[i].destroyed && type.IsInstanceOfType(go.components[i])) yield return go.components[i];
            }
        }

        static IEnumerable<GameObject> Roots()
        {
            foreach (var go in LiveObjects().ToArray())
                if (go.transform.parent == null && go.active && !go.isPrefab) yield return go;
        }

        // Awake once, then OnEnable, for a component whose object is active — unless a scene builder is running.
        internal static void WakeComponent(Component c)
        {
            if (holding > 0 || c.destroyed || !c.owner.activeInHierarchy) return;
            if (!c.awoken) { c.awoken = true; Send(c, "Awake", new object[0]); }
            if (c is Behaviour b && b.isEnabled && !c.enableSent && !c.destroyed && c.owner.activeInHierarchy)
            {
                c.enableSent = true;
                Send(c, "OnEnable", new object[0]);
            }
        }

        static void Wake(GameObject go)
        {
            for (int i = 0; i < go.components.Count; i++) WakeComponent(go.components[i]);
        }

        internal static void Disable(Component c)
        {
            if (!c.enableSent) return;
            c.enableSent = false;
            Send(c, "OnDisable", new object[0]);
        }

        internal static void ActiveChanged(GameObject go, bool now)
        {
            if (now) Activate(go.transform);
            else Deactivate(go.transform, true);
        }

        static void Activate(Transform t)
        {
            if (!t.owner.active || t.owner.destroyed) return;
            Wake(t.owner);
            foreach (var child in t.children.ToArray()) Activate(child);
        }

        static void Deactivate(Transform t, bool root)
        {
            if (!root && !t.owner.active) return;
            foreach (var c in t.owner.components.ToArray())
            {
                Disable(c);
                if (c is MonoBehaviour mb) StopCoroutines(mb, null);
            }
            foreach (var child in t.children.ToArray()) Deactivate(child, false);
        }

        // Destroy waits for the end of the frame (at once between frames); DestroyImmediate acts at once.
        internal static void Destroy(Object obj, bool now)
        {
            if (obj == null) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            if (!(obj is GameObject) && !(obj is Component)) obj.destroyed = true;
            else if (now || !inFrame) DestroyNow(obj);
            else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                Teardown(go.transform);
                var parent = go.transform.parent;
                if (parent != null) parent.children.Remove(go.transform);
                return;
            }
            var c = (Component)obj;
            Teardown(c);
            c.owner.components.Remove(c);
        }

        static void Teardown(Transform t)
        {
            foreach (var c in t.owner.components.ToArray()) Teardown(c);
            foreach (var child in t.children.ToArray()) Teardown(child);
            t.owner.destroyed = true;
        }

        static void Teardown(Component c)
        {
            if (c.destroyed) return;
            Disable(c);
            if (c is MonoBehaviour mb) StopCoroutines(mb, null);
            if (c.awoken) Send(c, "OnDestroy", new object[0]);
            c.destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.destroyed || !owner.owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in coroutines)
                if (ReferenceEquals(co.owner, owner) && (routine == null || ReferenceEquals(co.routine, routine))) co.done = true;
        }

        // Runs the coroutine to its next yield; a yielded IEnumerator runs nested.
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                var yielded = top.Current;
                if (yielded is IEnumerator inner) { co.stack.Push(inner); continue; }
                co.waitingFor = yielded;
                co.yieldFrame = Time.frameCount;
                if (yielded is WaitForSeconds w) co.resumeAt = Time.elapsed + w.seconds;
                return;
            }
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.owner.activeInHierarchy) { co.done = true; continue; }
                var w = co.waitingFor;
                if (endOfFrame) { if (w is WaitForEndOfFrame) Step(co); continue; }
                if (w is WaitForEndOfFrame || co.yieldFrame >= Time.frameCount) continue;
                if (w is WaitForSeconds && Time.elapsed + 1e-4f < co.resumeAt) continue;
                if (w is Coroutine other && !other.done) continue;
                if (w is AsyncOperation op && !op.isDone) continue;
                Step(co);
            }
        }

        // ---- scenes ----

        internal static void RequestScene(string name, AsyncOperation op)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pendingScene = name;
            pendingOp = op;
            pendingFrame = Time.frameCount;
            if (op == null && !inFrame) LoadNow(name);
        }

        static void LoadNow(string name)
        {
            var op = pendingOp;
            pendingScene = null;
            pendingOp = null;
            foreach (var go in LiveObjects().ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            hovered = null;
            tooltipShown = false;
            activeScene = name;
            int mark = serial;
            bool was = inFrame;
            inFrame = true;   // as in Unity, a Destroy or LoadScene from the builder or Awake waits for a frame's end
            try
            {
                holding++;
                try
                {
                    try { scenes[name](); }
                    catch (Exception e) { LogException(e); }
                    Fill(mark);
                }
                finally { holding--; }
                foreach (var go in LiveObjects().ToArray()) if (go.activeInHierarchy) Wake(go);
            }
            finally { inFrame = was; }
            if (op != null) op.isDone = true;
            sceneJustLoaded = true;
            Compact();
        }

        // Each still-null inspector field of a widget type gets a new child object named after the field, carrying that widget.
        static void Fill(int mark)
        {
            for (var batch = Batch(mark); batch.Length > 0; batch = Batch(mark))
            {
                mark = batch.Max(c => c.serial);
                FillFields(batch);
            }
        }

        static Component[] Batch(int mark)
        {
            return components.Where(c => c.serial > mark && !c.destroyed).ToArray();
        }

        static void FillFields(Component[] batch)
        {
            foreach (var c in batch)
                foreach (var f in WidgetFields(c.GetType()))
                {
                    if (f.GetValue(c) != null) continue;
                    // Unity creates nothing for an inspector reference left unset, so the field
                    // stays null there; in a scene built by this host, each such widget field gets
                    // a new child object carrying that component.
                    var child = new GameObject(f.Name);
                    child.transform.SetParent(c.transform, false);
                    child.layer = c.gameObject.layer;
                    f.SetValue(c, child.AddComponent(f.FieldType));
                }
        }

        static FieldInfo[] WidgetFields(Type type)
        {
            FieldInfo[] found;
            if (widgetFields.TryGetValue(type, out found)) return found;
            var list = new List<FieldInfo>();
            for (var k = type; k != null && k != typeof(Component); k = k.BaseType)
                foreach (var f in k.GetFields(Declared))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && IsWidget(f.FieldType)
                        && !f.IsDefined(typeof(HideInInspector)) && !f.IsDefined(typeof(NonSerializedAttribute)))
                        list.Add(f);
            return widgetFields[type] = list.ToArray();
        }

        static bool IsWidget(Type t)
        {
            if (t.Assembly != typeof(Host).Assembly || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract) return false;
            if (t.FullName == "UnityEngine.UI.Image" || t.FullName == "UnityEngine.AudioSource") return true;
            return t.Name.StartsWith("UI") && t.Name != "UIRoot" && t.Name != "UICamera" && t.Name != "UIAtlas" && t.Name != "UIPanel";
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Action<Transform> place)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? (original as Component)?.owner;
            if (source == null)
            {
                var copy = original.ShallowCopy();
                CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { { original, copy } });
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = CopyTree(source.transform, null, map, pairs);
            root.owner.name = source.name + "(Clone)";
            root.localPos = source.transform.position;
            root.localRot = source.transform.rotation;
            foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
            place?.Invoke(root);
            if (holding == 0 && root.owner.activeInHierarchy) ActiveChanged(root.owner, true);
            return (Object)map[original];
        }

        static Transform CopyTree(Transform src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name);
            go.tag = src.owner.tag;
            go.layer = src.owner.layer;
            go.active = src.owner.active;
            var t = go.transform;
            map[src.owner] = go;
            map[src] = t;
            t.localPos = src.localPos;
            t.localRot = src.localRot;
            t.localScl = src.localScl;
            if (parent != null) { t.parentTransform = parent; parent.children.Add(t); }
            foreach (var c in src.owner.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = NewComponent(go, c.GetType());
                if (c is Behaviour b) ((Behaviour)copy).isEnabled = b.isEnabled;
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (var child in src.children) if (!child.owner.destroyed) CopyTree(child, t, map, pairs);
            return t;
        }

        // Fields as Unity serializes them (public or [SerializeField]); the stand-ins' own state is copied whole.
        static FieldInfo[] CopiedFields(Type type)
        {
            FieldInfo[] found;
            if (copiedFields.TryGetValue(type, out found)) return found;
            var list = new List<FieldInfo>();
            for (var k = type; k != null && k != typeof(object) && k != typeof(Object) && k != typeof(Component)
                 && k != typeof(Behaviour) && k != typeof(MonoBehaviour); k = k.BaseType)
            {
                bool stub = k.Assembly == typeof(Host).Assembly;
                foreach (var f in k.GetFields(Declared))
                    if (!f.IsDefined(typeof(NonSerializedAttribute))
                        && (stub || !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)))))
                        list.Add(f);
            }
            return copiedFields[type] = list.ToArray();
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in CopiedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        // References into the copied tree point at the copies; lists, hash sets, dictionaries, arrays and [Serializable] objects are copied, the rest shared.
        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            object seen;
            if (map.TryGetValue(value, out seen)) return seen;
            var t = value.GetType();
            if (value is Object || t.IsValueType || value is string) return value;
            // A delegate field is copied here, with any invocation target inside the copied tree
            // pointed at its copy. Unity's serializer does not save plain C# delegates, so a Unity
            // clone keeps whatever value the clone's own initializer gives that field.
            if (value is Delegate d)
            {
                Delegate result = null;
                foreach (var part in d.GetInvocationList())
                {
                    object target;
                    result = Delegate.Combine(result, part.Target != null && map.TryGetValue(part.Target, out target)
                        ? Delegate.CreateDelegate(part.GetType(), target, part.Method) : part);
                }
                return result;
            }
            if (value is Array a && a.Rank == 1)
            {
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                map[value] = copy;
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (var item in (IList)value) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(HashSet<>))
            {
                var copy = Activator.CreateInstance(t);
                map[value] = copy;
                foreach (var item in (IEnumerable)value) t.GetMethod("Add").Invoke(copy, new[] { CopyValue(item, map) });
                return copy;
            }
            // A public or [SerializeField] Dictionary is copied here, with both keys and values
            // copied. Unity's serializer does not handle dictionaries, so a Unity clone keeps the
            // value its field initializer gives.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var copy = (IDictionary)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (DictionaryEntry e in (IDictionary)value) copy[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
                return copy;
            }
            // The map makes fields that share one object share one copy, and a null field stays
            // null because of the check at the top. Unity's serializer, when [SerializeReference]
            // is absent, works differently: it gives each field its own copy and fills a null
            // field of a [Serializable] class with a new instance.
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
            {
                var copy = t.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            // Here, an object of a type the serializer cannot handle (a class without
            // [Serializable], or a framework type such as a queue) is shared between the original
            // and the clone. Unity does not serialize such fields at all, so a Unity clone keeps
            // its own initializer's value instead.
            return value;
        }

        // ---- typed commands ----

        static GameObject Resolve(string path)
        {
            var go = Find(path);
            if (go == null) Debug.LogError("no object at path: " + path);
            return go;
        }

        static GameObject Find(string path)
        {
            var parts = path.Split('/');
            var roots = Roots().Select(r => r.transform).ToList();
            foreach (var root in roots.Select(r => r.owner))
            {
                if (Step(root.transform, roots) != parts[0]) continue;
                var t = Descend(root.transform, parts, 1);
                if (t != null) return t.owner;
            }
            return null;
        }

        static Transform Descend(Transform t, string[] parts, int i)
        {
            if (i == parts.Length) return t;
            var shown = Shown(t);
            foreach (var child in shown)
            {
                if (Step(child, shown) != parts[i]) continue;
                var found = Descend(child, parts, i + 1);
                if (found != null) return found;
            }
            return null;
        }

        static void Print(Transform t, string path, StringBuilder sb)
        {
            foreach (var c in t.owner.components.ToArray())
            {
                var widget = c as IHostWidget;
                if (widget == null || c.destroyed) continue;
                string text = null;
                try { text = widget.HostText(); }
                catch (Exception e) { LogException(e); }
                if (text != null) sb.Append(path).Append(": ").AppendLine(text.Replace("\r", "").Replace("\n", "\\n"));
            }
            var shown = Shown(t);
            foreach (var child in shown) Print(child, path + "/" + Step(child, shown), sb);
        }

        static List<Transform> Shown(Transform t)
        {
            return t.children.Where(c => !c.owner.destroyed && c.owner.active).ToList();
        }

        // An object's name in a path: the n-th of same-named siblings (n from 2) is written name#n.
        static string Step(Transform t, List<Transform> siblings)
        {
            int n = siblings.TakeWhile(s => s != t).Count(s => s.name == t.name) + 1;
            return n == 1 ? t.name : t.name + "#" + n;
        }

        static KeyCode ParseKey(string name)
        {
            KeyCode key;
            if (!Input.TryKey(name, out key)) throw new FormatException("unknown key: " + name);
            return key;
        }

        static void Leave()
        {
            var old = hovered;
            hovered = null;
            if (old != null)
            {
                SendMessage(old, "OnHover", false);
                SendMessage(old, "OnMouseExit");
                if (tooltipShown) SendMessage(old, "OnTooltip", false);
            }
            tooltipShown = false;
        }

        // What a player's hand does runs as part of the frame that follows: Destroy and LoadScene wait for that frame's end.
        // What a frame shows has had its Start before the player's hand reaches it, as input comes within a later frame's Update.
        static void StartNew(Component[] snapshot)
        {
            foreach (var c in snapshot)
                if (!c.started && Runnable(c)) { c.started = true; Send(c, "Start", new object[0]); }
        }

        static void AsInput(Action hand)
        {
            bool was = inFrame;
            inFrame = true;
            StartNew(components.ToArray());
            try { hand(); }
            finally { inFrame = was; }
        }

        // The right button over a UI widget: NGUI sends its click with the touch id -2.
        static void RightClick(GameObject go)
        {
            UICamera.currentTouchID = -2;
            AsInput(() => { SendMessage(go, "OnPress", true); SendMessage(go, "OnClick"); SendMessage(go, "OnPress", false); });
            UICamera.currentTouchID = -1;
        }

        static void Click(GameObject go)
        {
            Input.Press(KeyCode.Mouse0);
            AsInput(() =>
            {
                if (hovered != go)
                {
                    Leave();
                    hovered = go;
                    tooltipShown = true;
                }
                SendMessage(go, "OnPress", true);
                SendMessage(go, "OnClick");
                SendMessage(go, "OnPress", false);
                SendMessage(go, "OnMouseDown");
                SendMessage(go, "OnMouseUp");
            });
            Frame();
            Input.Release(KeyCode.Mouse0);
        }

        // The pointer moves onto go and rests there until the tooltip shows.
        static void Hover(GameObject go)
        {
            if (hovered != go)
                AsInput(() =>
                {
                    Leave();
                    hovered = go;
                    hoverStart = Time.realElapsed;
                    SendMessage(go, "OnHover", true);
                    SendMessage(go, "OnMouseEnter");
                });
            for (int i = 0; hovered == go && !tooltipShown && i < 10000; i++) Frame();
        }

        // `set PATH VALUE`: the longest prefix that names an object is the path; the rest is the value.
        static void Set(string rest)
        {
            for (int cut = rest.Length; cut > 0; cut = rest.LastIndexOf(' ', cut - 1))
            {
                var go = Find(rest.Substring(0, cut));
                if (go == null) continue;
                string value = cut < rest.Length ? rest.Substring(cut + 1) : "";
                bool any = false;
                AsInput(() =>
                {
                    foreach (var c in go.components.ToArray())
                    {
                        if (!(c is IHostWidget widget) || c.destroyed) continue;
                        try { any |= widget.HostSet(value); }
                        catch (Exception e) { LogException(e); any = true; }
                    }
                });
                if (!any) Debug.LogError("nothing to set at " + rest.Substring(0, cut));
                Frame();
                return;
            }
            Debug.LogError("no object at path: " + rest);
        }
    }
}
