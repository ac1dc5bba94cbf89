// The host's handle on the stand-in engine (not a Unity API): reset to a clean engine, step
// frames, set the next frame's touches, mouse and keys, set the screen size, build objects the
// way a loaded scene holds them, and deliver UI pointer events and button clicks.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class UnityHost
    {
        public const float FrameTime = 1f / 60f;

        /// <summary>Drops every object, scene handler, setting and saved value.</summary>
        public static void Reset()
        {
            Runtime.Reset();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Physics2D.Reset();
            SceneManager.Reset();
            Application.Reset();
            PlayerPrefs.DeleteAll();
            Debug.lines.Clear();
            EventSystem.current = null;
            Random.InitState(1234);
        }

        public static void Step() { Runtime.Frame(FrameTime); }
        public static void Step(int frames) { for (int i = 0; i < frames; i++) Runtime.Frame(FrameTime); }
        /// <summary>Runs frames until that much unscaled time has passed.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            Step(frames);
        }

        public static void SetScreenSize(int width, int height) { Screen.width = width; Screen.height = height; }
        public static void SetScreenDpi(float dpi) { Screen.dpi = dpi; }

        /// <summary>The touches the next frame reads; they last that one frame.</summary>
        public static void SetTouches(params Touch[] touches) { Input.SetTouches(touches); }
        public static Touch MakeTouch(TouchPhase phase, Vector2 position, int fingerId = 0)
        {
            return new Touch { phase = phase, position = position, fingerId = fingerId, tapCount = 1, deltaTime = FrameTime };
        }
        /// <summary>The mouse from the next frame on; a button state given changes it.</summary>
        public static void SetMouse(Vector2 position, bool? leftButton = null) { Input.SetMouse(position, 0, leftButton); }
        public static void PressKey(KeyCode key) { Input.PressKey(key); }

        /// <summary>Objects created inside wait for their Awake/OnEnable until the end, as a
        /// scene's objects are all wired before any script wakes.</summary>
        public static IDisposable Build() { return Runtime.Defer(); }
        /// <summary>Objects created inside are prefabs: outside the scene, no lifecycle until cloned.</summary>
        public static IDisposable Prefabs() { return Runtime.Assets(); }

        /// <summary>Starts a load at the end of the next frame and runs that frame.</summary>
        public static void LoadScene(string name)
        {
            SceneManager.LoadScene(name);
            Step();
        }

        // ---- UI pointer events, as the event system sends them: in the Update phase, after
        // the pending Start calls ----
        static readonly PointerEventData pointer = new PointerEventData(null);
        public static PointerEventData Pointer { get { return pointer; } }

        static bool Reachable(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            if (EventSystem.current == null || !EventSystem.current.isActiveAndEnabled) return false;
            var g = go.GetComponent<UI.Graphic>();
            if (g != null && (!g.raycastTarget || !g.enabled)) return false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                var cg = t.GetComponent<CanvasGroup>();
                if (cg != null && !cg.blocksRaycasts) return false;
            }
            return true;
        }
        static void Aim(GameObject go) { pointer.position = go.transform.position; }

        public static bool PointerDown(GameObject go)
        {
            Runtime.StartPending();
            if (!Reachable(go)) return false;
            Aim(go);
            pointer.pointerPress = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(go, h => h.OnPointerDown(pointer))
                ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            pointer.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(go);
            return pointer.pointerPress != null;
        }
        public static bool PointerUp(GameObject go)
        {
            Runtime.StartPending();
            if (go == null) return false;
            Aim(go);
            GameObject press = pointer.pointerPress ?? go;
            pointer.pointerPress = null;
            return ExecuteEvents.Execute<IPointerUpHandler>(press, h => h.OnPointerUp(pointer));
        }
        public static bool PointerEnter(GameObject go)
        {
            Runtime.StartPending();
            if (!Reachable(go)) return false;
            Aim(go);
            return ExecuteEvents.ExecuteHierarchy<IPointerEnterHandler>(go, h => h.OnPointerEnter(pointer)) != null;
        }
        public static bool PointerExit(GameObject go)
        {
            Runtime.StartPending();
            if (go == null || !go.activeInHierarchy) return false;
            Aim(go);
            return ExecuteEvents.ExecuteHierarchy<IPointerExitHandler>(go, h => h.OnPointerExit(pointer)) != null;
        }
        /// <summary>A press and release on the object: down, up and click.</summary>
        public static bool Click(GameObject go)
        {
            Runtime.StartPending();
            if (!Reachable(go)) return false;
            PointerDown(go);
            GameObject press = pointer.pointerPress;
            PointerUp(go);
            GameObject handler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            if (handler == null || (press != null && press != handler)) return false;
            return ExecuteEvents.Execute<IPointerClickHandler>(handler, h => h.OnPointerClick(pointer));
        }
        /// <summary>Clicks the Button on the object: it must be active, enabled and interactable.</summary>
        public static bool PressButton(GameObject go)
        {
            Runtime.StartPending();
            var b = go == null ? null : go.GetComponent<UI.Button>();
            if (b == null || !b.IsInteractable()) return false;
            return Click(go);
        }

        /// <summary>Presses on from, drags it in steps to target's position, and drops it there.</summary>
        public static bool Drag(GameObject from, GameObject target, int steps = 5)
        {
            Runtime.StartPending();
            if (!Reachable(from)) return false;
            PointerDown(from);
            if (pointer.pointerDrag == null) { PointerUp(from); return false; }
            Vector2 start = from.transform.position, end = target != null ? (Vector2)target.transform.position : start;
            ExecuteEvents.Execute<IBeginDragHandler>(pointer.pointerDrag, h => h.OnBeginDrag(pointer));
            for (int i = 1; i <= steps && pointer.pointerDrag != null; i++)
            {
                pointer.position = Vector2.Lerp(start, end, (float)i / steps);
                ExecuteEvents.Execute<IDragHandler>(pointer.pointerDrag, h => h.OnDrag(pointer));
            }
            if (pointer.pointerPress != null) ExecuteEvents.Execute<IPointerUpHandler>(pointer.pointerPress, h => h.OnPointerUp(pointer));
            if (pointer.pointerDrag != null && target != null && Reachable(target))
                ExecuteEvents.ExecuteHierarchy<IDropHandler>(target, h => h.OnDrop(pointer));
            if (pointer.pointerDrag != null)
                ExecuteEvents.Execute<IEndDragHandler>(pointer.pointerDrag, h => h.OnEndDrag(pointer));
            pointer.pointerDrag = null;
            pointer.pointerPress = null;
            return true;
        }

        /// <summary>The active object with that name, searched through the whole scene; of several,
        /// the first that pointer events reach (the one a touch would hit).</summary>
        public static GameObject FindActive(string name)
        {
            GameObject first = null;
            foreach (GameObject go in Runtime.SceneObjects())
                if (go.name == name && go.activeInHierarchy)
                {
                    if (Reachable(go)) return go;
                    if (first == null) first = go;
                }
            return first;
        }
        /// <summary>Any scene object with that name, active or not.</summary>
        public static GameObject FindAny(string name)
        {
            foreach (GameObject go in Runtime.SceneObjects())
                if (go.name == name) return go;
            return null;
        }
    }
}
