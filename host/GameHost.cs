// The host: does the engine's part for one player. Builds scenes, runs frames and turns commands into input;
// the console program (Program.cs) and the tests drive the same API.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Hosting;

namespace Host
{
    /// <summary>A scene the game loads by name: creates its objects and sets the fields its scripts read.</summary>
    public interface ISceneBuilder
    {
        string Name { get; }
        void Build();
    }

    public class GameHost
    {
        static GameHost()
        {
            foreach (var t in typeof(GameHost).Assembly.GetTypes())
                if (typeof(ISceneBuilder).IsAssignableFrom(t) && !t.IsInterface && !t.IsAbstract)
                {
                    var b = (ISceneBuilder)Activator.CreateInstance(t);
                    Engine.RegisterScene(b.Name, b.Build);
                }
        }

        public static IReadOnlyList<string> SceneNames => Engine.Scenes;
        public static bool HasScene(string name) => Engine.HasScene(name);

        /// <summary>Starts afresh with the scene, saved data under dataRoot (null: GAME_DATA or ./data), and runs its first frame.</summary>
        public void Start(string scene, string dataRoot = null)
        {
            Engine.Reset(dataRoot);
            Engine.LoadScene(scene);
            Frames(1);
        }

        public bool Quit => Engine.QuitRequested;

        public void Frames(int n)
        {
            for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Step();
        }

        public static GameObject Find(string path, bool includeInactive) =>
            path.Contains('#') ? FindNth(path, includeInactive) :
            Engine.Find("/" + path.Trim('/'), includeInactive) ?? Engine.Find(path, includeInactive);

        /// <summary>A path from a root where a name may end in #N: the N-th (from 0) of the children so named.</summary>
        static GameObject FindNth(string path, bool includeInactive)
        {
            IEnumerable<Transform> level = Engine.AllObjects(true).Where(g => g.transform.parent == null).Select(g => g.transform);
            GameObject found = null;
            foreach (var part in path.Trim('/').Split('/'))
            {
                int cut = part.LastIndexOf('#'), n = 0;
                string name = cut >= 0 && int.TryParse(part.Substring(cut + 1), out n) ? part.Substring(0, cut) : part;
                var match = level.Where(t => t.name == name).Skip(n).FirstOrDefault();
                if (match == null) return null;
                found = match.gameObject;
                level = match.Cast<Transform>().ToList();
            }
            return found != null && (includeInactive || found.activeInHierarchy) ? found : null;
        }

        /// <summary>What a tap on the object does; false when there is no active object at that path.</summary>
        public bool Click(string path)
        {
            Engine.RunStarts(); // input reaches scripts in a frame, after the Starts of what the last one activated
            var go = Find(path, false);
            if (go == null) return false;
            var button = go.GetComponent<UIButton>();
            if (button != null && !button.isEnabled) return true; // a disabled NGUI button takes no tap, for none of its listeners
            foreach (var c in go.GetComponents<Component>())
            {
                if (c is IClickTarget t && (!(c is Behaviour b) || b.isActiveAndEnabled)) t.HostClick();
                if (c is IPointerClickHandler h && (!(c is Behaviour b2) || b2.isActiveAndEnabled)) h.OnPointerClick(new PointerEventData { position = Input.mousePosition });
            }
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            return true;
        }

        /// <summary>A finger held down on the object (down true) or let go; false when there is no active object at that path.</summary>
        public bool Press(string path, bool down)
        {
            var go = Find(path, false);
            if (go == null) return false;
            foreach (var c in go.GetComponents<Component>())
                if (c is IPressTarget t && (!(c is Behaviour b) || b.isActiveAndEnabled)) t.HostPress(down);
            return true;
        }

        /// <summary>Types into the active text field at the start of pathAndText; the words after the path are the text.</summary>
        public bool Type(string pathAndText)
        {
            Engine.RunStarts();
            for (int cut = pathAndText.Length; cut > 0; cut = pathAndText.LastIndexOf(' ', cut - 1))
            {
                var input = Find(pathAndText.Substring(0, cut), false)?.GetComponent<ITextInput>();
                if (input == null) continue;
                input.HostType(cut < pathAndText.Length ? pathAndText.Substring(cut + 1) : "");
                return true;
            }
            return false;
        }

        /// <summary>A drag from one active UI object to another: begin drag on the first, drop on the second, end drag on the first.</summary>
        public bool Drag(string from, string to)
        {
            var a = Find(from, false);
            var b = Find(to, false);
            if (a == null || b == null) return false;
            var data = new PointerEventData { position = Input.mousePosition };
            foreach (var h in Handlers<IBeginDragHandler>(a)) h.OnBeginDrag(data);
            foreach (var h in Handlers<IDropHandler>(b)) h.OnDrop(data);
            foreach (var h in Handlers<IEndDragHandler>(a)) h.OnEndDrag(data);
            return true;
        }

        static IEnumerable<T> Handlers<T>(GameObject go) =>
            go.GetComponents<Component>().Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>().ToList();

        /// <summary>A tap on a world object: the mouse goes over it on the main camera's screen, presses for a frame (run here) and lets go on the next.</summary>
        public bool Tap(string path)
        {
            var go = Find(path, false);
            var camera = Camera.main;
            if (go == null || camera == null) return false;
            var collider = go.GetComponent<Collider>();
            var screen = camera.WorldToScreenPoint(collider != null ? collider.bounds.center : go.transform.position);
            Input.SetMouse(new Vector3(screen.x, screen.y, 0), 0, true);
            Frames(1);
            Input.SetMouse(new Vector3(screen.x, screen.y, 0), 0, false);
            return true;
        }

        /// <summary>A finger moving the active slider (UI Slider) at the path to the value: its value and onValueChanged.</summary>
        public bool Slide(string path, float value)
        {
            Engine.RunStarts();
            var slider = Find(path, false)?.GetComponent<UnityEngine.UI.Slider>();
            if (slider == null) return false;
            slider.value = value;
            return true;
        }

        /// <summary>Every active text with its path.</summary>
        public List<(string path, string text)> Texts()
        {
            var list = new List<(string, string)>();
            foreach (var go in Engine.AllObjects(false))
                foreach (var c in go.GetComponents<IShownText>())
                    if (!(c is Behaviour b) || b.enabled) list.Add((Engine.PathOf(go), c.text));
            return list;
        }

        public string Print(string path)
        {
            var go = Find(path, true);
            if (go == null) return "no object at " + path;
            var sb = new StringBuilder();
            sb.AppendLine($"{Engine.PathOf(go)} activeSelf={go.activeSelf} activeInHierarchy={go.activeInHierarchy} tag={go.tag} position={go.transform.position}");
            foreach (Transform child in go.transform) sb.AppendLine("  child " + child.name + (child.gameObject.activeSelf ? "" : " (inactive)"));
            if (go.transform is RectTransform rect) sb.AppendLine("  RectTransform sizeDelta=" + rect.sizeDelta);
            foreach (var c in go.GetComponents<Component>())
            {
                if (c is Transform) continue;
                sb.AppendLine("  " + c.GetType().Name + (c is Behaviour b && !b.enabled ? " (disabled)" : ""));
                foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    sb.AppendLine("    " + f.Name + " = " + Show(f.GetValue(c)));
                if (c is IShownText text) sb.AppendLine("    text = " + text.text);
            }
            return sb.ToString().TrimEnd();
        }

        static string Show(object v)
        {
            if (v is UnityEngine.Object o) return o == null ? "null" : o.name;
            if (v == null) return "null";
            if (v is string s) return "\"" + s + "\"";
            if (v is System.Collections.ICollection col)
                return "[" + string.Join(", ", col.Cast<object>().Take(8).Select(Show)) + (col.Count > 8 ? ", ... (" + col.Count + ")" : "") + "]";
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        /// <summary>Runs one typed command and writes what it shows.</summary>
        public void Execute(string line, TextWriter output)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            string rest = line.Trim().Substring(words[0].Length).Trim();
            switch (words[0])
            {
                case "frames":
                    Frames(words.Length > 1 ? int.Parse(words[1]) : 1);
                    break;
                case "click":
                    if (!Click(rest)) output.WriteLine("no active object at " + rest);
                    break;
                case "press" when words.Length >= 3 && (words[words.Length - 1] == "down" || words[words.Length - 1] == "up"):
                    string pressPath = rest.Substring(0, rest.LastIndexOf(' ')).Trim();
                    if (!Press(pressPath, words[words.Length - 1] == "down")) output.WriteLine("no active object at " + pressPath);
                    break;
                case "type":
                    if (!Type(rest)) output.WriteLine("no active text field at the start of " + rest);
                    break;
                case "drag" when words.Length == 3:
                    if (!Drag(words[1], words[2])) output.WriteLine("no active object at " + (Find(words[1], false) == null ? words[1] : words[2]));
                    break;
                case "tap":
                    if (!Tap(rest)) output.WriteLine("no active object or camera for " + rest);
                    break;
                case "key" when words.Length == 3:
                    Input.SetKey(words[1], words[2] == "down");
                    break;
                case "button" when words.Length == 3:
                    Input.SetButton(words[1], words[2] == "down");
                    break;
                case "axis" when words.Length == 3:
                    Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                    break;
                case "mouse" when words.Length >= 3:
                    Input.SetMouse(new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0),
                        words.Length > 4 ? int.Parse(words[4]) : 0, words.Length > 3 ? words[3] == "down" : (bool?)null);
                    break;
                case "text":
                    foreach (var (path, text) in Texts()) output.WriteLine(path + ": " + text);
                    break;
                case "print":
                    output.WriteLine(Print(rest));
                    break;
                case "slide" when words.Length >= 3:
                    string slidePath = rest.Substring(0, rest.LastIndexOf(' ')).Trim();
                    if (!Slide(slidePath, float.Parse(words[words.Length - 1], CultureInfo.InvariantCulture))) output.WriteLine("no active slider at " + slidePath);
                    break;
                case "scene":
                    if (!HasScene(rest)) output.WriteLine("no scene named " + rest);
                    else { Engine.LoadScene(rest); Frames(1); }
                    break;
                case "pause":
                    Engine.ApplicationPause(true);
                    Engine.ApplicationPause(false);
                    break;
                case "quit":
                    Engine.QuitRequested = true;
                    break;
                default:
                    output.WriteLine("unknown command: " + line.Trim());
                    break;
            }
        }
    }
}
