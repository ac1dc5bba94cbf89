// Small helpers the scene builders share: blank sprites, silent clips, UI objects and buttons.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static class Kit
    {
        /// <summary>
        /// Backs the sprite with a new 2×2 texture and a rect covering all of it with a centred
        /// pivot; the texture and the sprite both carry the given name, which is what
        /// Program.Describe prints as sprite=.
        /// </summary>
        public static Sprite Sprite(string name)
        {
            var tex = new Texture2D(2, 2) { name = name };
            Sprite s = UnityEngine.Sprite.Create(tex, new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }
        public static Sprite[] Sprites(string prefix, int count)
        {
            var list = new Sprite[count];
            // Names are the prefix plus a two-digit index, so Sprites("Bk_", 6) gives Bk_00 to
            // Bk_05; a count of 0 gives an empty array and a negative count throws when the array
            // is made.
            for (int i = 0; i < count; i++) list[i] = Sprite(prefix + i.ToString("d2"));
            return list;
        }
        public static AudioClip Clip(string name, float seconds = 0.5f)
        {
            // The sample count is 44100 per second, truncated, in one channel: the default 0.5 s
            // gives 22050 samples and 2 s gives 88200.
            return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
        }

        public static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0)
        {
            var go = new GameObject(name);
            // worldPositionStays false keeps the coordinates set below local to the parent; a null
            // parent makes a root object.
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }
        public static T Add<T>(string name, Transform parent) where T : Component
        {
            // The component sits on a new child placed at the parent's origin.
            return Obj(name, parent).AddComponent<T>();
        }
        public static AudioSource Sound(string name, Transform parent, float seconds = 0.5f)
        {
            var src = Add<AudioSource>(name, parent);
            src.clip = Clip(name, seconds);
            // Off so the sound does not start by itself when the object becomes active.
            src.playOnAwake = false;
            return src;
        }

        /// <summary>A UI object with a RectTransform and an Image, at (x, y) from its parent's centre.</summary>
        public static GameObject Ui(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100)
        {
            // The RectTransform has to be asked for here, at creation, for the cast on the next
            // line to succeed.
            var go = new GameObject(name, typeof(RectTransform));
            var rt = (RectTransform)go.transform;
            rt.SetParent(parent, false);
            rt.anchoredPosition3D = new Vector3(x, y, 0);
            rt.sizeDelta = new Vector2(w, h);
            // Each UI object gets its own blank sprite named after the object, so a sprite swap
            // shows up by name.
            go.AddComponent<Image>().sprite = Sprite(name);
            return go;
        }
        public static Button Button(string name, Transform parent, Action onClick, float x = 0, float y = 0)
        {
            var b = Ui(name, parent, x, y).AddComponent<Button>();
            // The Image that Ui added becomes the button's graphic; a null onClick leaves the
            // button with no listener.
            b.targetGraphic = b.GetComponent<Image>();
            if (onClick != null) b.onClick.AddListener(onClick);
            return b;
        }
        /// <summary>
        /// Unlike Ui, this adds no Image, sets no size and places the object by localPosition; the
        /// text is set only when T is a Text or a TMP_Text, and any other graphic ignores it.
        /// </summary>
        public static T TextUi<T>(string name, Transform parent, string text, float x = 0, float y = 0) where T : UnityEngine.UI.Graphic
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            T t = go.AddComponent<T>();
            if (t is Text ui) ui.text = text;
            if (t is TMPro.TMP_Text tmp) tmp.text = text;
            return t;
        }

        /// <summary>A screen-space canvas whose centre is the screen's centre, so world units are pixels.</summary>
        public static Transform Canvas(string name = "Canvas")
        {
            var go = new GameObject(name, typeof(RectTransform));
            // Putting the canvas at half the screen size makes a child at (0, 0) sit at the
            // screen's centre: on a 1920×1080 screen the canvas is at (960, 540).
            go.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            ((RectTransform)go.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
            go.AddComponent<Canvas>();
            go.AddComponent<GraphicRaycaster>();
            return go.transform;
        }
        public static EventSystem EventSystem()
        {
            // Each call makes a separate EventSystem object, and each scene builder calls it once.
            return new GameObject("EventSystem").AddComponent<EventSystem>();
        }

        /// <summary>The object tagged "Loading" that every scene leaves through, with its animation.</summary>
        public static LoadingCtrl Loading(Transform canvas, float viewTime = 1f)
        {
            GameObject go = Ui("Loading", canvas, 0, 0, Screen.width, Screen.height);
            go.tag = "Loading";
            // The full-screen cover is no pointer target, so it does not catch hits meant for the
            // objects under it.
            go.GetComponent<Image>().raycastTarget = false;
            var ctrl = go.AddComponent<LoadingCtrl>();
            // Two parts, both children of the cover: a full-screen background and an animation
            // object at the default 100×100 size.
            ctrl.objsLoading = new[] { Ui("LoadingBk", go.transform, 0, 0, Screen.width, Screen.height), Ui("LoadingAni", go.transform) };
            ctrl.viewTime_LoadingAni = viewTime;
            return ctrl;
        }
    }
}
