// The start: loads the logo scene, runs frames, and plays the host from commands read on
// standard input (see the README), printing every Debug.Log line and scene change.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        /// <summary>
        /// Scenes.Start subscribes the builder before the printer below subscribes, so a scene's
        /// objects exist by the time its name is printed; the exit code is always 0.
        /// </summary>
        public static int Main(string[] args)
        {
            Scenes.Start();
            SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene: " + scene.name);
            UnityHost.LoadScene(Scenes.First);
            string line;
            // Stops at the end of input or once the app asks to quit; commands run one at a time,
            // in order.
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and lines starting with # are skipped without being echoed.
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                // A failing command, such as a bad number, an unknown key name or a missing
                // object, prints its message and the loop goes on to the next line.
                try { Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
                catch (Exception e) { Console.WriteLine("error: " + e.Message); }
            }
            return 0;
        }

        /// <summary>
        /// The invariant culture makes "0.5" parse the same under any locale.
        /// </summary>
        static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>
        /// Throws rather than returning null, so the command stops before it reaches Step.
        /// </summary>
        static GameObject Target(string name)
        {
            GameObject go = UnityHost.FindActive(name);
            if (go == null) throw new ArgumentException("no active object named " + name);
            return go;
        }

        public static void Run(string[] w)
        {
            bool ok = true;
            // wait and show return at once; every other command prints a note when nothing took it
            // and then runs one Step. A missing argument throws IndexOutOfRangeException, which
            // Main prints.
            switch (w[0])
            {
                case "wait": UnityHost.Run(Num(w[1])); return;
                // Key names ignore case, so "key escape" gives KeyCode.Escape; this command never
                // sets ok to false.
                case "key": UnityHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
                case "press": ok = UnityHost.PressButton(Target(w[1])); break;
                case "down": ok = UnityHost.PointerDown(Target(w[1])); break;
                case "up": ok = UnityHost.PointerUp(Target(w[1])); break;
                case "enter": ok = UnityHost.PointerEnter(Target(w[1])); break;
                case "exit": ok = UnityHost.PointerExit(Target(w[1])); break;
                case "click": ok = UnityHost.Click(Target(w[1])); break;
                case "drag": ok = UnityHost.Drag(Target(w[1]), Target(w[2])); break;
                case "mouse":
                    // down gives true, up gives false, and any other word, such as move, gives
                    // null.
                    bool? button = w[1] == "down" ? true : w[1] == "up" ? (bool?)false : null;
                    UnityHost.SetMouse(new Vector2(Num(w[2]), Num(w[3])), button);
                    break;
                case "show": Console.WriteLine(Describe(w[1])); return;
                default: throw new ArgumentException("unknown command " + w[0]);
            }
            if (!ok) Console.WriteLine("(nothing took " + w[0] + " " + w[1] + ")");
            UnityHost.Step();
        }

        public static string Describe(string name)
        {
            // An active object is preferred, then any object of that name, so a hidden panel is
            // still reported, as inactive.
            GameObject go = UnityHost.FindActive(name) ?? UnityHost.FindAny(name);
            if (go == null) return name + ": none";
            string s = name + ": " + (go.activeInHierarchy ? "active" : "inactive") + " at " + go.transform.position;
            var image = go.GetComponent<Image>();
            // Fill is printed with two decimals, so 0.5 prints as 0.50.
            if (image != null) s += " sprite=" + (image.sprite != null ? image.sprite.name : "none") + " color=" + image.color + " fill=" + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
            var sr = go.GetComponent<SpriteRenderer>();
            if (sr != null) s += " sprite=" + (sr.sprite != null ? sr.sprite.name : "none") + " color=" + sr.color;
            var text = go.GetComponent<Text>();
            if (text != null) s += " text=\"" + text.text + "\"";
            // TextMeshPro text is searched in the children too, inactive ones included, while the
            // other components are read from the object itself.
            var tmp = go.GetComponentInChildren<TMPro.TMP_Text>(true);
            if (tmp != null) s += " text=\"" + tmp.text + "\"";
            var audio = go.GetComponent<AudioSource>();
            if (audio != null && audio.clip != null) s += " clip=" + audio.clip.name;
            return s;
        }
    }
}
