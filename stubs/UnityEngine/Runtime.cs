// The stand-in engine's player loop: lifecycle calls in Unity's order, coroutines, Invoke,
// SendMessage delivery, destruction at the frame's end, cloning and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Runtime
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<KeyValuePair<float, Object>> pendingDestroy = new List<KeyValuePair<float, Object>>();
        static readonly List<GameObject> deferred = new List<GameObject>();
        static int deferDepth;
        internal static int buildingAssets;
        internal static string pendingScene;
        internal static float fixedAccumulator;
        internal static bool inFixedUpdate;

        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) go.destroyed = true;
            foreach (MonoBehaviour b in behaviours) b.destroyed = true;
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear();
            pendingDestroy.Clear(); deferred.Clear();
            deferDepth = 0; buildingAssets = 0; pendingScene = null; fixedAccumulator = 0; inFixedUpdate = false;
        }

        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(o => !o.destroyed && !o.isAsset).ToArray(); }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (deferDepth > 0) deferred.Add(go);
        }

        internal static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            foreach (Transform c in go.transform.children) MarkAsset(c.gameObject);
        }

        // ---- building: lifecycle calls wait until the objects are wired, as in a loaded scene ----
        sealed class DeferScope : IDisposable
        {
            public void Dispose()
            {
                if (--deferDepth > 0) return;
                GameObject[] list = deferred.ToArray();
                deferred.Clear();
                foreach (GameObject go in list)
                    foreach (GameObject o in Subtree(go))
                        if (o.activeInHierarchy) ActivateObject(o);
            }
        }
        internal static IDisposable Defer() { deferDepth++; return new DeferScope(); }
        sealed class AssetScope : IDisposable { public void Dispose() { buildingAssets--; } }
        internal static IDisposable Assets() { buildingAssets++; return new AssetScope(); }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                if (deferDepth > 0) { if (!deferred.Contains(c.gameObject)) deferred.Add(c.gameObject); }
                else if (c.gameObject.activeInHierarchy) Activate(mb);
            }
        }

        static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabledFlag && !mb.onEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnabled = true;
                Call(mb, "OnEnable");
            }
        }
        static void Deactivate(MonoBehaviour mb)
        {
            if (!mb.onEnabled) return;
            mb.onEnabled = false;
            Call(mb, "OnDisable");
        }

        static void ActivateObject(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && go.activeInHierarchy) Activate(mb);
        }

        static List<GameObject> Subtree(GameObject go)
        {
            var list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++)
                foreach (Transform c in list[i].transform.children) list.Add(c.gameObject);
            return list;
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive || go.isAsset || go.destroyed) return;
            if (now)
            {
                if (deferDepth > 0) { deferred.Add(go); return; }
                foreach (GameObject o in Subtree(go))
                    if (o.activeInHierarchy) ActivateObject(o);
            }
            else
            {
                foreach (GameObject o in Subtree(go))
                {
                    foreach (Component c in o.components.ToArray())
                        if (c is MonoBehaviour mb)
                        {
                            Deactivate(mb);
                            coroutines.RemoveAll(r => r.owner == mb);
                        }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || deferDepth > 0 || !b.gameObject.activeInHierarchy) return;
            if (mb.enabledFlag) Activate(mb); else Deactivate(mb);
        }

        // ---- calling scripts ----
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
                        && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                        list.Add(m);
            found = list.ToArray();
            methodCache[(type, name)] = found;
            return found;
        }

        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Debug.LogException(e);
        }

        /// <summary>A lifecycle call; an IEnumerator Start runs as a coroutine. Exceptions are logged.</summary>
        static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo[] ms = Methods(mb.GetType(), name);
            if (ms.Length == 0) return;
            MethodInfo m = ms.FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null) return;
            try
            {
                object r = m.Invoke(mb, null);
                // Any lifecycle method that returns an IEnumerator is started as a coroutine here.
                // Unity accepts that only for Start and logs a script error for Awake, Update and
                // the like.
                if (r is IEnumerator e) StartCoroutine(mb, e, null);
            }
            catch (Exception e) { LogException(e); }
        }

        /// <summary>Calls a method by name with an optional argument, as SendMessage and
        /// StartCoroutine(string) do. Returns what it returned (null when nothing matched).</summary>
        internal static object CallByName(MonoBehaviour mb, string name, object value, bool throwErrors)
        {
            MethodInfo m = Match(Methods(mb.GetType(), name), value);
            if (m == null) return null;
            object[] args = Args(m, value);
            if (throwErrors) return m.Invoke(mb, args);
            try { return m.Invoke(mb, args); }
            catch (Exception e) { LogException(e); return null; }
        }

        static MethodInfo Match(MethodInfo[] ms, object value)
        {
            if (value != null)
                foreach (MethodInfo m in ms)
                    if (m.GetParameters().Length == 1 && Accepts(m.GetParameters()[0].ParameterType, value)) return m;
            foreach (MethodInfo m in ms)
                if (m.GetParameters().Length == 0) return m;
            foreach (MethodInfo m in ms)
                if (m.GetParameters().Length == 1 && (value == null || Accepts(m.GetParameters()[0].ParameterType, value))) return m;
            return null;
        }
        static bool Accepts(Type t, object value)
        {
            if (t.IsInstanceOfType(value)) return true;
            return t.IsPrimitive && value is IConvertible && value.GetType().IsPrimitive;
        }
        static object[] Args(MethodInfo m, object value)
        {
            ParameterInfo[] ps = m.GetParameters();
            return ps.Length == 1 ? new[] { ConvertArg(value, ps[0].ParameterType) } : null;
        }
        static object ConvertArg(object value, Type t)
        {
            if (value == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(value)) return value;
            return Convert.ChangeType(value, t);
        }

        /// <summary>Delivers a message to every behaviour of the object that has the method.</summary>
        internal static bool Deliver(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                MethodInfo m = Match(Methods(mb.GetType(), name), value);
                if (m == null) continue;
                received = true;
                try
                {
                    object r = m.Invoke(mb, Args(m, value));
                    if (r is IEnumerator e) StartCoroutine(mb, e, null);
                }
                catch (Exception e) { LogException(e); }
            }
            return received;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine { owner = owner, root = routine, methodName = methodName };
            co.stack.Push(routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                co.done = true;
                return co;
            }
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == owner && which(co)) { co.done = true; coroutines.Remove(co); }
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); Finish(co); return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object cur = top.Current;
                co.frame = Time.frameCount;
                co.wait = cur;
                co.until = 0;
                if (cur is IEnumerator nested) { co.wait = null; co.stack.Push(nested); continue; }
                if (cur is WaitForSeconds w) co.until = Time.time + w.seconds;
                return;
            }
        }
        static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }

        static bool Ready(Coroutine co)
        {
            if (co.frame >= Time.frameCount) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.time >= co.until;
                case Coroutine c: return c.done;
                default: return true;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !coroutines.Contains(co)) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { Finish(co); continue; }
                if (Ready(co)) Advance(co);
            }
        }

        // ---- Invoke ----
        sealed class InvokeCall { public MonoBehaviour owner; public string name; public float at; public float repeat; }
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat)
        {
            invokes.Add(new InvokeCall { owner = mb, name = name, at = Time.time + time, repeat = repeat });
        }
        static void RunInvokes()
        {
            foreach (InvokeCall call in invokes.ToArray())
            {
                if (!invokes.Contains(call) || Time.time < call.at) continue;
                if (call.owner.destroyed) { invokes.Remove(call); continue; }
                if (call.repeat > 0) call.at += call.repeat; else invokes.Remove(call);
                // Unlike coroutines, an Invoke still fires on a deactivated object.
                CallByName(call.owner, call.name, null, false);
            }
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = Subtree(go);
                foreach (GameObject o in tree)
                    foreach (Component c in o.components.ToArray())
                        if (c is MonoBehaviour mb && !go.isAsset) Deactivate(mb);
                foreach (GameObject o in tree)
                    foreach (Component c in o.components.ToArray())
                        DestroyComponent(c, true);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                foreach (GameObject o in tree) { o.destroyed = true; objects.Remove(o); }
            }
            else if (obj is Component comp)
            {
                if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
                if (comp is MonoBehaviour mb) Deactivate(mb);
                DestroyComponent(comp, false);
                comp.gameObject.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool withObject)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken) Call(mb, "OnDestroy");
                behaviours.Remove(mb);
                coroutines.RemoveAll(r => r.owner == mb);
                invokes.RemoveAll(i => i.owner == mb);
            }
            c.destroyed = true;
        }

        static void RunDestroys()
        {
            while (true)
            {
                var due = pendingDestroy.Where(p => p.Key <= Time.time).ToList();
                if (due.Count == 0) return;
                foreach (var p in due) { pendingDestroy.Remove(p); DestroyNow(p.Value); }
            }
        }

        // ---- cloning ----
        internal static GameObject CloneHierarchy(GameObject src, Dictionary<object, object> map)
        {
            var pairs = new List<KeyValuePair<GameObject, GameObject>>();
            GameObject root = CloneObjects(src, null, map, pairs);
            foreach (var pair in pairs)
                for (int i = 0; i < pair.Key.components.Count; i++)
                    CopyFields(pair.Key.components[i], (Component)map[pair.Key.components[i]], map);
            return root;
        }

        static GameObject CloneObjects(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<GameObject, GameObject>> pairs)
        {
            int saved = buildingAssets;
            buildingAssets = 0;
            var go = new GameObject(src.name, src.transform is RectTransform);
            buildingAssets = saved;
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.SetParent(parent, false);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            if (src.transform is RectTransform srt)
            {
                var rt = (RectTransform)go.transform;
                rt.sizeDelta = srt.sizeDelta;
            }
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(go);
                go.components.Add(copy);
                map[c] = copy;
                if (c is Behaviour sb) ((Behaviour)copy).enabledFlag = sb.enabledFlag;
                if (copy is MonoBehaviour mb) behaviours.Add(mb);
            }
            pairs.Add(new KeyValuePair<GameObject, GameObject>(src, go));
            foreach (Transform child in src.transform.children) CloneObjects(child.gameObject, go.transform, map, pairs);
            return go;
        }

        static bool Serialized(FieldInfo f, bool engineType)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (f.DeclaringType.Assembly == typeof(Object).Assembly && (f.DeclaringType == typeof(Object) || f.DeclaringType == typeof(Component)
                || f.DeclaringType == typeof(Behaviour) || f.DeclaringType == typeof(MonoBehaviour) || typeof(Transform).IsAssignableFrom(f.DeclaringType)))
                return false;
            return engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            bool engineType = src.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
                    if (Serialized(f, engineType || t.Assembly == typeof(Object).Assembly))
                        f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            // A null field whose type is a [Serializable] class stays null in the clone. Unity's
            // Instantiate gives such a field a fresh instance instead.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            Type t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) copy.Add(Remap(item, map));
                return copy;
            }
            if (t.IsClass && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
                && t.Assembly != typeof(object).Assembly)
            {
                object copy = Activator.CreateInstance(t, true);
                for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                    foreach (FieldInfo f in b.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
                        if (!f.IsStatic) f.SetValue(copy, Remap(f.GetValue(v), map));
                return copy;
            }
            // Any other reference value, such as a Dictionary in a public field, ends up shared by
            // the original and the clone. Unity does not serialize dictionaries, so its clone
            // keeps its own value.
            return v;
        }

        // ---- the frame ----
        internal static void Frame(float dt)
        {
            Time.Advance(dt);
            Input.BeginFrame();

            // Start comes before a behaviour's first FixedUpdate or Update.
            StartPending();

            fixedAccumulator += Time.deltaTime;
            // There is no cap on catch-up steps, so a long frame runs as many FixedUpdates as fit
            // in the accumulated time. Unity limits this through Time.maximumDeltaTime.
            while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                inFixedUpdate = true;
                try
                {
                    foreach (MonoBehaviour mb in Live())
                        if (mb.started && mb.isActiveAndEnabled) Call(mb, "FixedUpdate");
                    Physics2D.Step(Time.fixedDeltaTime);
                }
                finally { inFixedUpdate = false; }
            }

            StartPending();
            foreach (MonoBehaviour mb in Live())
                if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update");
            RunInvokes();
            RunCoroutines();
            foreach (GameObject go in SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is Animator a && a.enabled) a.Tick(Time.deltaTime);
            foreach (MonoBehaviour mb in Live())
                if (mb.started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
            RunDestroys();
            if (pendingScene != null) SceneManagement.SceneManager.CompleteLoad();
        }

        internal static void StartPending()
        {
            foreach (MonoBehaviour mb in Live())
                if (!mb.started && !mb.destroyed && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
        }

        static MonoBehaviour[] Live()
        {
            return behaviours.Where(b => !b.destroyed && b.awoken && b.gameObject.activeInHierarchy).ToArray();
        }

        internal static void UnloadScene()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && !go.isAsset && go.transform.parent == null && !go.persistent) DestroyNow(go);
            pendingDestroy.RemoveAll(p => p.Value.destroyed);
        }
    }
}
