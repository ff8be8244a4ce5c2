/*
 * Drives the game from text commands. The constructor registers a builder for each scene name with
 * Engine, Start opens Loading, and Execute splits each line into words and dispatches on the
 * first. Commands either go through Engine's input and frame calls or act directly on scene
 * objects that Find looks up by name, and they report through Print. Arg and F throw on bad
 * arguments, and Execute turns those errors into printed lines. Show mostly reads state but also
 * empties each Animator's trigger list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: registers the scenes, opens "Loading" and runs one typed command at a time.
/// It only creates, wires and pokes the scene as a user (or the editor) would; the game's rules
/// live in src/.
/// </summary>
public class Host
{
    /// <summary>
    /// Invariant culture keeps numbers parsed and printed with a dot whatever the machine's locale,
    /// so "1.5" always means one and a half.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// Maps scene names to builders; its keys are the only names `load` accepts.
    /// </summary>
    readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

    public Host()
    {
        scenes["Loading"] = LoadingScene.Build;
        scenes["Game"] = () => GameScene.Build(false);
        scenes["Benchmark"] = () => GameScene.Build(true);
        scenes["Combat"] = CombatScene.Build;
        scenes["CarSelect"] = CarSelectScene.Build;
        foreach (var s in scenes)
        {
            var build = s.Value;
            // Every load first empties B.Prefabs, so prefabs from an earlier scene are gone before
            // the new one is built.
            Engine.RegisterScene(s.Key, () => { B.Prefabs.Clear(); build(); });
        }
    }

    public void Start() => Engine.LoadScene("Loading");

    static void Print(string line) => Engine.Output?.Invoke(line);

    /// <summary>Runs one command line; false for `quit`. Never throws.</summary>
    public bool Execute(string line)
    {
        // A null separator array splits on any whitespace and RemoveEmptyEntries drops the gaps,
        // so "tap  10   20" gives three words; a null line counts as empty.
        var a = (line ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines whose first word starts with # are skipped, and the loop keeps
        // going.
        if (a.Length == 0 || a[0].StartsWith("#")) return true;
        try
        {
            switch (a[0])
            {
                case "quit": return false;
                case "run": Engine.Run(F(a, 1)); break;
                case "tap":
                    // Both coordinates are needed; with fewer, e.g. "tap 10", it taps the screen
                    // centre.
                    Tap(a.Length >= 3 ? new Vector3(F(a, 1), F(a, 2), 0) : new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
                    break;
                case "tapon": TapOn(Arg(a, 1)); break;
                case "axis": Engine.SetAxis(Arg(a, 1), F(a, 2)); break;
                case "button":
                    Engine.Frame();
                    Engine.ButtonUp(Arg(a, 1)); Engine.Frame();
                    break;
                case "click": Click(Arg(a, 1)); break;
                // Find prints and returns null when nothing matches, and then the message is not
                // sent.
                case "send": Find(Arg(a, 1))?.SendMessage(Arg(a, 2)); break;
                case "put": Put(Arg(a, 1), F(a, 2), F(a, 3)); break;
                case "jump": Jump(F(a, 1)); break;
                case "load":
                    // Opens the scene as the engine starts one on Play: with time running.
                    if (scenes.ContainsKey(Arg(a, 1))) { Time.timeScale = 1f; Engine.LoadScene(a[1]); }
                    else Print("no scene " + a[1] + " (scenes: " + string.Join(", ", scenes.Keys) + ")");
                    break;
                case "show": Show(); break;
                case "prefs": foreach (var l in PlayerPrefsLines()) Print(l); break;
                case "social":
                    // Sorting by key keeps the output order the same on every run.
                    foreach (var s in Social.Scores.OrderBy(k => k.Key)) Print("score " + s.Key + ": " + s.Value);
                    foreach (var p in Social.Progress.OrderBy(k => k.Key)) Print("progress " + p.Key + ": " + p.Value.ToString(Inv));
                    break;
                default: Print("unknown command: " + a[0]); break;
            }
        }
        catch (Exception e) { Print("error: " + e.Message); }
        // Reached after a handled command and after a caught error alike; only quit returns false.
        return true;
    }

    static string Arg(string[] a, int i)
    {
        // Execute catches this throw, so "put Car" prints "error: missing argument 2 of put".
        if (i >= a.Length) throw new ArgumentException("missing argument " + i + " of " + a[0]);
        return a[i];
    }

    static float F(string[] a, int i)
    {
        // Accepts forms like "2", "-0.5" or "1e3"; "1,5" fails and throws.
        if (!float.TryParse(Arg(a, i), NumberStyles.Float, Inv, out var f)) throw new ArgumentException("not a number: " + a[i]);
        return f;
    }

    /// <summary>
    /// Destroyed objects test false, and inactive ones are left out. Each read takes a fresh ToList
    /// snapshot, so callers may change the scene while looping.
    /// </summary>
    static IEnumerable<GameObject> Active => Engine.SceneObjects.Where(go => go && go.activeInHierarchy).ToList();

    /// <summary>The active scene object named NAME, else a copy of it ("NAME(Clone)"); prints an error where none is.</summary>
    static GameObject Find(string name)
    {
        var found = Active.Where(o => o.name == name).ToList();
        // Clones are searched only when no object has the exact name.
        if (found.Count == 0) found = Active.Where(o => o.name == name + "(Clone)").ToList();
        if (found.Count == 0) { Print("no active object named " + name); return null; }
        return found[found.Count - 1]; // of several copies the newest, e.g. the one just `put`
    }

    static GameObject Player => GameObject.FindGameObjectWithTag("Player");

    static void Tap(Vector3 pos)
    {
        // Press and release each get their own frame, so a tap spans two frames.
        Engine.PointerDown(pos); Engine.Frame();
        Engine.PointerUp(); Engine.Frame();
    }

    static Camera ActiveCamera()
    {
        foreach (var go in Active)
        {
            var c = go.GetComponent<Camera>();
            if (c != null && c.enabled) return c;
        }
        return null;
    }

    /// <summary>Where a world point shows on the screen of the (orthographic) enabled camera.</summary>
    static Vector3 ToScreen(Camera cam, Vector3 p)
    {
        var t = cam.transform;
        var d = p - t.position;
        // Gives screen pixels per world unit. An orthographic camera shows 2 × orthographicSize
        // units over the screen height, so a height of 600 and a size of 5 give 60.
        float perUnit = (Screen.height / 2f) / cam.orthographicSize;
        // Only offsets along the camera's right and up axes count; depth is ignored. At 60 px per
        // unit, a point 2 units right of the camera lands 120 px right of the centre.
        return new Vector3(Screen.width / 2f + Vector3.Dot(d, t.rotation * Vector3.right) * perUnit,
                           Screen.height / 2f + Vector3.Dot(d, t.rotation * Vector3.up) * perUnit, 0);
    }

    static void TapOn(string name)
    {
        var go = Find(name);
        if (go == null) return;
        var cam = ActiveCamera();
        if (cam == null) { Print("no enabled camera"); return; }
        var p = go.transform.position;
        var box = go.GetComponent<BoxCollider>();
        // Shifts the point by the BoxCollider's center offset instead of using the pivot.
        if (box != null) p = p + box.center;
        var s = ToScreen(cam, p);
        Print("tap at " + s.x.ToString("F0", Inv) + " " + s.y.ToString("F0", Inv));
        Tap(s);
    }

    static void Click(string name)
    {
        var go = Find(name);
        if (go == null) return;
        // As on the engine, a disabled Canvas neither draws nor takes touches.
        for (var up = go.transform; up != null; up = up.parent)
            if (up.GetComponent<Canvas>() is Canvas c && !c.enabled) { Print(name + " is not shown"); return; }
        // Each kind of handler found sets this, and all of them fire: an object with both a Button
        // and a Toggle gets both.
        bool done = false;
        var b = go.GetComponent<Button>();
        if (b != null)
        {
            done = true;
            // A non-interactable Button still counts as handled, so only its own message is
            // printed.
            if (b.interactable) b.onClick.Invoke();
            else Print(name + " is not interactable");
        }
        var t = go.GetComponent<Toggle>();
        if (t != null) { done = true; t.isOn = !t.isOn; }
        var h = go.GetComponent<IPointerClickHandler>();
        // Skipped when the handler found is the Button or Toggle already handled above, so nothing
        // fires twice.
        if (h != null && !(h is Button) && !(h is Toggle)) { done = true; h.OnPointerClick(new PointerEventData()); }
        if (!done) Print(name + " is not clickable");
    }

    static void Put(string prefab, float dx, float dz)
    {
        if (!B.Prefabs.TryGetValue(prefab, out var p))
        {
            Print("no prefab " + prefab + " (prefabs: " + string.Join(", ", B.Prefabs.Keys.OrderBy(k => k)) + ")");
            return;
        }
        var player = Player;
        // dx and dz are offsets from the player, or from the origin when there is none. With the
        // player at (2, 0, 10), "put Car 1 20" gives x 3 and z 30.
        var at = (player != null ? player.transform.position : Vector3.zero) + new Vector3(dx, 0, dz);
        // Height and rotation come from the prefab itself.
        at.y = p.transform.position.y;
        UnityEngine.Object.Instantiate(p, at, p.transform.rotation);
    }

    static void Jump(float v)
    {
        var rb = Player?.GetComponent<Rigidbody>();
        if (rb == null) { Print("no player"); return; }
        var vel = rb.velocity;
        // Only the vertical speed is replaced; the horizontal part stays.
        vel.y = v;
        rb.velocity = vel;
    }

    /// <summary>
    /// Up to two decimals with trailing zeros dropped: 3.14159 gives "3.14" and 2.50 gives "2.5".
    /// </summary>
    static string N(float f) => f.ToString("0.##", Inv);
    static string V(Vector3 v) => "(" + N(v.x) + ", " + N(v.y) + ", " + N(v.z) + ")";

    static void Show()
    {
        Print("scene " + Engine.ActiveScene + "  timeScale " + N(Time.timeScale));
        var player = Player;
        if (player != null)
        {
            var rb = player.GetComponent<Rigidbody>();
            var oca = player.GetComponent<OnCollisionActivate>();
            var motor = player.GetComponent<AudioSource>();
            Print("player " + V(player.transform.position) + "  speed " + N(rb != null ? rb.velocity.magnitude : 0f)
                  + "  rotation " + V(player.transform.eulerAngles)
                  + (oca != null ? (oca.invulnerable ? "  invulnerable" : "  vulnerable") : "")
                  + (motor != null ? "  motor " + (motor.enabled ? "on" : "off") + " pitch " + N(motor.pitch) : ""));
        }
        var objs = Active.ToList();
        var canv = objs.Select(o => o.GetComponent<Canvas>()).Where(c => c != null && c.enabled).Select(c => c.name);
        Print("canvases: " + string.Join(", ", canv));
        foreach (var o in objs)
        {
            var text = o.GetComponent<Text>();
            if (text != null && text.enabled) Print("  text " + o.name + ": " + text.text);
            var s = o.GetComponent<Slider>();
            if (s != null) Print("  slider " + o.name + ": " + N(s.value));
            var t = o.GetComponent<Toggle>();
            if (t != null) Print("  toggle " + o.name + ": " + t.isOn);
            var b = o.GetComponent<Button>();
            if (b != null) Print("  button " + o.name + ": " + (b.interactable ? "interactable" : "not interactable"));
        }
        // Walks all scene objects, inactive ones too, unlike Active; destroyed ones yield no
        // Animator.
        foreach (var o in Engine.SceneObjects.ToList())
        {
            var an = o ? o.GetComponent<Animator>() : null;
            if (an == null || an.Triggers.Count == 0) continue;
            Print("  triggers " + o.name + ": " + string.Join(", ", an.Triggers));
            // Clearing after printing means each show lists only the triggers set since the
            // previous show.
            an.Triggers.Clear();
        }
        if (player != null)
        {
            var cars = objs.Where(o => o.tag == "Obstacle").Select(o => o.transform.position - player.transform.position)
                .OrderBy(d => d.z).Select(d => "(" + N(d.x) + ", " + N(d.z) + ")");
            Print("obstacles (dx, dz): " + string.Join(" ", cars));
        }
        foreach (var o in objs)
        {
            var light = o.GetComponent<Light>();
            // Lights tagged Light are left out here and counted in the road-lights line below.
            if (light != null && o.tag != "Light") Print("  light " + o.name + ": " + (light.enabled ? "on" : "off") + ", shadows " + light.shadows + ", " + light.color);
            var lang = o.GetComponent<Lean.Localization.LeanLocalization>();
            if (lang != null) Print("  language: " + lang.CurrentLanguage);
        }
        var cams = objs.Select(o => o.GetComponent<Camera>()).Where(c => c != null && c.enabled).Select(c => c.name + " " + V(c.transform.position));
        Print("cameras: " + string.Join(", ", cams));
        var lamps = objs.Where(o => o.tag == "Light").Select(o => o.GetComponent<Light>()).Where(l => l != null).ToList();
        if (player != null) Print("road lights on: " + lamps.Count(l => l.enabled) + " of " + lamps.Count + "; rain " + (objs.Any(o => o.name == "Rain") ? "on" : "off")
              + "; screen " + Screen.width + "x" + Screen.height + (Screen.fullScreen ? " fullscreen" : " windowed"));
        // Tags other than Untagged, with their counts, sorted by name.
        var tags = objs.Where(o => o.tag != "Untagged").GroupBy(o => o.tag).OrderBy(g => g.Key).Select(g => g.Key + " " + g.Count());
        Print("tags: " + string.Join(", ", tags));
    }

    static IEnumerable<string> PlayerPrefsLines()
    {
        // Ordinal ordering makes the list order independent of culture; values print in the
        // invariant format.
        return Engine.Prefs.OrderBy(k => k.Key, StringComparer.Ordinal).Select(k => k.Key + " = " + Convert.ToString(k.Value, Inv));
    }
}
