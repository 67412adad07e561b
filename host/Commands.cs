/*
 * Reads one text command at a time, runs it against the game through Engine, Input, UI components
 * and reflection, and writes a report to the given TextWriter. Execute splits the line into words
 * and Run dispatches on the first word, stepping frames itself. Report then always prints the log
 * lines gathered by OnLog, any scene change, and either the whole screen or its changes against
 * the snapshot kept from the previous report. The constructor subscribes to Engine's log and scene
 * events, so Dispose must be called to remove the handlers. Find and One resolve objects by name
 * or path for tap, set, button, call and component arguments alike.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using PartaGames.Android;

/// <summary>
/// The host's typed commands, one a line. After each, prints the log lines raised since the last
/// command (scene loads, sounds, analytics, debug logs, exceptions) and what changed on
/// screen. Usable without a console: tests give it any TextWriter.
/// </summary>
public class Commands : IDisposable
{
    /// <summary>
    /// The text printed by `help`; it should stay in step with the cases of Run and with the names
    /// in padButtons.
    /// </summary>
    public const string Help =
@"show                        the screen (active texts, images, buttons, sliders, toggles, dropdowns)
tap <name>[#n]              tap the button/toggle named <name> or path end a/b, names as `show` prints
                            them (x[2] = 2nd sibling named x); of several, an enabled one drawn on top
                            (last in hierarchy order); #n = the n-th match from the start
set <name> <value>          set a slider value, toggle on|off or dropdown index
press|hold|release <key>    a KeyCode (Space, Escape, ...) or a pad button: left right jump a b u posion
                            (a hidden pad button is refused, as is a tap under a covering panel)
back                        the Android back button (Escape for one frame)
mouse <x> <y>               move the mouse;  click [<x> <y>]: button 0 for one frame;  wheel <delta>
button <object> <Method>    an inspector [Button] method of a component on <object>
                            (""quotes"" keep a name with spaces in one word; tap/set need none)
call <object> <Method> [args]  a method of a component on <object> (args: numbers, words, enum names,
                            object names for components, ""100 gem"" for types with Parse)
wait <seconds>              run game time;  step [n]: n frames
ad ready|notready|finish|skip|fail   the ad service
permission grant|deny       the user's answer to the next Android permission prompt (default grant)
scene <name>                load a scene by name (e.g. LevelDrawer, the designer's scene)
restart [<folder>]          start the game again on the same data folder (the profile stays) or another
quit";

    /// <summary>
    /// Every report and message is written here, and Report flushes it once per command.
    /// </summary>
    readonly TextWriter output;
    /// <summary>
    /// Log lines raised between two reports, filled by OnLog and emptied by Report, always under a
    /// lock on the list itself.
    /// </summary>
    readonly List<string> logs = new List<string>();
    /// <summary>
    /// The screen as of the last report, the base the next diff is taken against.
    /// </summary>
    List<ScreenView.Entry> screen;
    /// <summary>
    /// The active scene's name at the last report, compared with Engine.activeScene to detect a
    /// change.
    /// </summary>
    string scene;
    bool loaded;
    /// <summary>
    /// Set by `quit`/`exit`, or by Report the first time Engine.quitRequested is seen; Execute
    /// itself keeps running commands whatever its value.
    /// </summary>
    public bool quit { get; private set; }

    public Commands(TextWriter output)
    {
        this.output = output;
        // The initial snapshot and scene name make the first command's report show only what that
        // command changed.
        Engine.OnLog += OnLog;
        Engine.OnSceneLoaded += OnSceneLoaded;
        screen = ScreenView.Snapshot();
        scene = Engine.activeScene;
    }

    public void Dispose()
    {
        Engine.OnLog -= OnLog;
        Engine.OnSceneLoaded -= OnSceneLoaded;
    }

    // A scene loaded again under the same name (the title reloading itself) counts as a change.
    void OnSceneLoaded(string name) => loaded = true;

    void OnLog(string line)
    {
        lock (logs) logs.Add(line);
    }

    public void Execute(string line)
    {
        // Blank lines and lines starting with # return before the echo, so they print nothing, not
        // even a report.
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return;
        output.WriteLine("> " + line);
        var args = Tokens(line);
        bool show = false;
        try
        {
            // Only show, scene and restart return true, which asks Report for the full screen
            // instead of the changes.
            show = Run(args[0].ToLowerInvariant(), args.Skip(1).ToArray());
        }
        catch (Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            // Reflection wraps a called method's exception in TargetInvocationException, and the
            // loop above unwraps it so the game's own exception type and message print; usage
            // errors from Need end here too, and the report still follows.
            output.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
        }
        Report(show);
    }

    /// <summary>Log lines, the scene change, then the screen (full for show, else the changes).</summary>
    void Report(bool full)
    {
        // A scene loads at the end of a frame and its Start methods run in the next one: that frame
        // runs too, so the new scene is shown set up.
        if (Engine.activeScene != scene || loaded) Engine.Step();
        // Copying and clearing under one lock means a line logged between the two steps is neither
        // lost nor printed twice.
        List<string> lines;
        lock (logs) { lines = logs.ToList(); logs.Clear(); }
        // Repeats (e.g. an exception thrown every frame) print once with their count.
        foreach (var g in lines.GroupBy(l => l))
            output.WriteLine("  | " + g.Key.Replace("\n", "\n  | ") + (g.Count() > 1 ? $"  (x{g.Count()})" : ""));
        var nowScene = Engine.activeScene;
        // `loaded` also catches a reload under the same name, where the name comparison alone
        // would see no change.
        bool changed = nowScene != scene || loaded;
        loaded = false;
        if (changed) output.WriteLine("scene: " + nowScene);
        scene = nowScene;
        // quitRequested stays set once raised, so the !quit test keeps the message to a single
        // print.
        if (Engine.quitRequested && !quit)
        {
            output.WriteLine("application quit");
            quit = true;
        }
        var now = ScreenView.Snapshot();
        if (full)
            output.Write(ScreenView.Render(now));
        else
        {
            // Without a scene change, removed lines (prefixed "- ") are kept so elements that
            // disappeared are shown.
            var diff = ScreenView.Diff(screen, now);
            // After a scene load only the new scene's lines matter.
            if (changed) diff.RemoveAll(d => d.StartsWith("- "));
            // At most 40 change lines print; 55 changes, for example, give 40 lines and then "...
            // 15 more changes".
            const int max = 40;
            foreach (var d in diff.Take(max)) output.WriteLine(d);
            if (diff.Count > max) output.WriteLine($"... {diff.Count - max} more changes (`show`)");
        }
        // The new snapshot becomes the base for the next command, also after a command that
        // failed.
        screen = now;
        output.Flush();
    }

    /// <summary>
    /// Dispatches the lowercased command word with the remaining words; each case that acts on the
    /// game steps at least one frame itself so its effect reaches Report. Returns whether the full
    /// screen should print.
    /// </summary>
    bool Run(string cmd, string[] a)
    {
        switch (cmd)
        {
            case "show": return true;
            case "help": output.WriteLine(Help); return false;
            case "quit": case "exit": quit = true; return false;
            // A load takes effect at the end of a frame, so one step runs here and Report may step
            // once more for the new scene's Start methods.
            case "scene": SceneManager.LoadScene(Need(a, 1, "scene <name>")[0]); Engine.Step(); return true;
            case "restart": Game.Boot(a.Length > 0 ? a[0] : Engine.dataFolder); return true;
            case "tap": Tap(string.Join(" ", Need(a, 1, "tap <name>"))); return false;
            // The last word is the value and all words before it form the name: "set Music Volume
            // 0.5" gives name "Music Volume" and value "0.5".
            case "set": Need(a, 2, "set <name> <value>"); SetValue(string.Join(" ", a.Take(a.Length - 1)), a[a.Length - 1]); Engine.Step(); return false;
            case "press": Key(Need(a, 1, "press <key>")[0], true, true); return false;
            case "hold": Key(Need(a, 1, "hold <key>")[0], true, false); return false;
            case "release": Key(Need(a, 1, "release <key>")[0], false, true); return false;
            case "back": Key("Escape", true, true); return false;
            // Coordinates go through Num, so "12.5" is accepted and a non-number throws a
            // FormatException that prints as an error.
            case "mouse": Need(a, 2, "mouse <x> <y>"); Input.SetMousePosition(new Vector3(Num(a[0]), Num(a[1]), 0)); Engine.Step(); return false;
            case "click":
                if (a.Length >= 2) Input.SetMousePosition(new Vector3(Num(a[0]), Num(a[1]), 0));
                // Without coordinates the click lands at the current mouse position; button 0 is
                // down for the one frame stepped here.
                Input.ClickMouse(0); Engine.Step();
                return false;
            case "wheel":
                // The delta lasts exactly one frame: set, stepped, then reset to 0 so later frames
                // see no scrolling.
                Input.SetAxis("Mouse ScrollWheel", Num(Need(a, 1, "wheel <delta>")[0])); Engine.Step();
                Input.SetAxis("Mouse ScrollWheel", 0); return false;
            case "button": Need(a, 2, "button <object> <Method>"); Invoke(a[0], a[1], a.Skip(2).ToArray(), true); Engine.Step(); return false;
            case "call": Need(a, 2, "call <object> <Method> [args]"); Invoke(a[0], a[1], a.Skip(2).ToArray(), false); Engine.Step(); return false;
            // Runs by game seconds through Engine.Run, not by frame count.
            case "wait": Engine.Run(Num(Need(a, 1, "wait <seconds>")[0])); return false;
            case "step":
                // A fractional count is truncated, "2.7" giving 2 frames; zero or a negative count
                // runs no frame.
                int n = a.Length > 0 ? (int)Num(a[0]) : 1;
                for (int i = 0; i < n; i++) Engine.Step();
                return false;
            case "ad": Ad(Need(a, 1, "ad ready|notready|finish|skip|fail")[0]); Engine.Step(); Engine.Step(); return false;
            case "permission":
                // Any word starting with "grant" in any case grants; every other word denies.
                PermissionGranterUnity.answer = Need(a, 1, "permission grant|deny")[0].StartsWith("grant", StringComparison.OrdinalIgnoreCase);
                output.WriteLine("next permission answer: " + (PermissionGranterUnity.answer ? "grant" : "deny"));
                return false;
            default: output.WriteLine("unknown command (`help`)"); return false;
        }
    }

    /// <summary>Words split on spaces; "double quotes" keep a name with spaces together.</summary>
    static string[] Tokens(string line)
    {
        // Splitting on the quote character puts quoted text at odd indexes: `button "Main Menu"
        // Open` gives "button ", "Main Menu" and " Open", so the words are button, Main Menu and
        // Open. An unclosed quote runs to the end of the line.
        var result = new List<string>();
        var parts = line.Split('"');
        for (int i = 0; i < parts.Length; i++)
        {
            if (i % 2 == 1) result.Add(parts[i]);
            else result.AddRange(parts[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
        }
        return result.ToArray();
    }

    /// <summary>
    /// Checks only a minimum count; extra words are left to the caller, and the array is returned
    /// so the check fits inline.
    /// </summary>
    static string[] Need(string[] a, int n, string usage)
    {
        if (a.Length < n) throw new ArgumentException("usage: " + usage);
        return a;
    }

    /// <summary>
    /// Invariant culture keeps "0.5" meaning one half whatever the machine's locale; bad input
    /// throws and ends in Execute's error line.
    /// </summary>
    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // ---- finding objects ----

    /// <summary>
    /// Objects whose path ends with spec's segments ("name" or "parent/child"); a "#n" suffix picks
    /// the n-th match (1-based).
    /// </summary>
    public static List<GameObject> Find(string spec, Func<GameObject, bool> filter, out int pick)
    {
        pick = 1;
        int hash = spec.LastIndexOf('#');
        // The # must follow at least one character and be followed by an integer: "Play#2" yields
        // spec "Play" and pick 2, while "#2" or "Play#x" stay whole names. Callers, not Find,
        // check pick against the number of matches.
        if (hash > 0 && int.TryParse(spec.Substring(hash + 1), out var p)) { pick = p; spec = spec.Substring(0, hash); }
        var want = spec.Split('/');
        // Matches keep ScreenView.All's order, which One treats as hierarchy order.
        return ScreenView.All().Where(go => EndsWith(go, want) && filter(go)).ToList();
    }

    static bool EndsWith(GameObject go, string[] want)
    {
        // Walks from the last segment and the object itself up through its parents, one segment
        // per level: "Dialog/OK" matches an OK whose parent is Dialog, whatever lies above; more
        // segments than ancestors fail on a null parent.
        var t = go.transform;
        for (int i = want.Length - 1; i >= 0; i--, t = t.parent)
        {
            if (t == null) return false;
            // "name[k]" names the k-th of same-named siblings, as `show` prints it.
            if (t.name != want[i] && ScreenView.Label(t) != want[i]) return false;
        }
        return true;
    }

    /// <summary>
    /// The match named by spec; without "#n", the last in hierarchy order, i.e. the one drawn on
    /// top (an open dialog over the lobby).
    /// </summary>
    GameObject One(string spec, Func<GameObject, bool> filter, string what)
    {
        var found = Find(spec, filter, out int pick);
        if (found.Count == 0) throw new ArgumentException($"no {what} named {spec}");
        if (pick > found.Count) throw new ArgumentException($"only {found.Count} {what}(s) named {spec}");
        // With #n the given index wins even when there is one match; otherwise the last match is
        // taken, and a note tells how many there were.
        if (spec.Contains("#")) return found[pick - 1];
        var top = found[found.Count - 1];
        if (found.Count > 1)
            output.WriteLine($"({found.Count} matches, using the top one {ScreenView.PathOf(top)}; add #n or a path)");
        return top;
    }

    /// <summary>
    /// Requires only an active object with a Button or Toggle; whether it can be pressed now is
    /// CanClick's test.
    /// </summary>
    static bool Clickable(GameObject go) => go.activeInHierarchy && (go.GetComponent<Button>() != null || go.GetComponent<Toggle>() != null);

    // ---- commands ----

    static bool CanClick(GameObject go)
    {
        var button = go.GetComponent<Button>();
        var toggle = go.GetComponent<Toggle>();
        // A Button decides over a Toggle on the same object; the object must hold one of the two,
        // as Clickable ensures.
        bool ok = button != null ? button.interactable && button.enabled : toggle.interactable && toggle.enabled;
        // Besides the component's own state, the enclosing groups must allow interaction and
        // nothing may cover the object.
        return ok && ScreenView.GroupInteractable(go) && ScreenView.CoveredBy(go) == null;
    }

    void Tap(string spec)
    {
        // Of several same-named buttons, one that can be pressed wins over disabled ones.
        var go = Find(spec, g => Clickable(g) && CanClick(g), out _).Count > 0 && !spec.Contains("#")
            ? One(spec, g => Clickable(g) && CanClick(g), "active button")
            : One(spec, Clickable, "active button");
        var button = go.GetComponent<Button>();
        var toggle = go.GetComponent<Toggle>();
        // With #n the pick counts among all active buttons and toggles, pressable or not, so a
        // refused choice reaches this check and the covering panel, if any, is named.
        if (!CanClick(go))
        {
            var cover = ScreenView.CoveredBy(go);
            output.WriteLine(cover == null ? "not interactable" : "not interactable: under " + ScreenView.PathOf(cover));
            return;
        }
        // A button runs its onClick listeners directly; a toggle flips isOn, which notifies its
        // own listeners; one frame then runs.
        if (button != null) button.onClick.Invoke();
        else toggle.isOn = !toggle.isOn;
        Engine.Step();
    }

    void SetValue(string spec, string value)
    {
        // Only active objects with a Slider, Toggle or Dropdown qualify, and without #n the top
        // one is used; the `set` case steps the frame afterwards.
        var go = One(spec, g => g.activeInHierarchy && (g.GetComponent<Slider>() != null || g.GetComponent<Toggle>() != null || g.GetComponent<Dropdown>() != null), "active slider/toggle/dropdown");
        var slider = go.GetComponent<Slider>();
        var toggle = go.GetComponent<Toggle>();
        var dropdown = go.GetComponent<Dropdown>();
        if (slider != null) slider.value = Num(value);
        else if (toggle != null) toggle.isOn = value == "on" || value == "true" || value == "1";
        else
        {
            // Option text is tried before a number, so with options "Easy" and "Hard" both "Hard"
            // and "1" choose index 1.
            int index = dropdown.options.FindIndex(o => o.text == value);
            dropdown.value = index >= 0 ? index : (int)Num(value);
        }
    }

    /// <summary>
    /// Names Key sends to the on-screen pad instead of a KeyCode, compared in lowercase; "potion"
    /// is taken as another spelling of "posion".
    /// </summary>
    static readonly string[] padButtons = { "left", "right", "jump", "a", "b", "u", "posion", "potion" };

    void Key(string name, bool down, bool up)
    {
        // Pad names are checked first, so "a", "b" and "u" mean pad buttons, never the A, B and U
        // keys.
        if (padButtons.Contains(name.ToLowerInvariant()))
        {
            Pad(name.ToLowerInvariant(), down, up);
            return;
        }
        // Case is ignored, so "space" finds Space.
        if (!Enum.TryParse(name, true, out KeyCode key)) throw new ArgumentException("unknown key " + name);
        // For press, down and up each get a frame, holding the key for exactly one; hold leaves it
        // down until a release.
        if (down) { Input.SetKey(key, true); Engine.Step(); }
        if (up) { Input.SetKey(key, false); Engine.Step(); }
    }

    // The pad's button objects (the arrows and B have none): a hidden one takes no press or release.
    static readonly Dictionary<string, string> padObjects = new Dictionary<string, string>
        { { "a", "Attack Button" }, { "u", "Ultimate Button" }, { "jump", "Jump" }, { "posion", "Posion Button" }, { "potion", "Posion Button" } };

    /// <summary>The on-screen pad of the stage: GamePad's public press/release methods.</summary>
    void Pad(string name, bool down, bool up)
    {
        var pad = UnityEngine.Object.FindObjectOfType<GamePad>();
        if (pad == null) throw new InvalidOperationException("no GamePad in this scene");
        // The search includes inactive buttons so a hidden one can be found and refused; left,
        // right and b have no entry in padObjects and are never refused.
        var hidden = padObjects.TryGetValue(name, out var objectName)
            ? pad.GetComponentsInChildren<Button>(true).FirstOrDefault(b => b.name == objectName && !b.gameObject.activeInHierarchy) : null;
        if (hidden != null)
        {
            output.WriteLine("not interactable: " + ScreenView.PathOf(hidden.gameObject) + " is hidden");
            return;
        }
        // Only left, right and a have a release action; for jump, b, u and the potion, release
        // steps no frame and does nothing.
        Action press = null, release = null;
        switch (name)
        {
            case "left": press = pad.PressLeft; release = pad.ReleaseLeft; break;
            case "right": press = pad.PressRight; release = pad.ReleaseRight; break;
            case "jump": press = pad.PressJump; break;
            case "a": press = pad.PressSkillA; release = pad.PressUpSkillA; break;
            case "b": press = pad.PressSkillB; break;
            case "u": press = pad.PressSkillU; break;
            default: press = pad.PressPosion; break;
        }
        if (down) { press(); Engine.Step(); }
        if (up && release != null) { release(); Engine.Step(); }
    }

    void Ad(string what)
    {
        switch (what.ToLowerInvariant())
        {
            // The settings persist until changed again; the line printed below shows both.
            case "ready": Advertisement.ready = true; break;
            case "notready": Advertisement.ready = false; break;
            case "finish": Advertisement.nextResult = ShowResult.Finished; break;
            case "skip": Advertisement.nextResult = ShowResult.Skipped; break;
            case "fail": Advertisement.nextResult = ShowResult.Failed; break;
            default: throw new ArgumentException("ad ready|notready|finish|skip|fail");
        }
        output.WriteLine($"ads: {(Advertisement.ready ? "ready" : "not ready")}, next result {Advertisement.nextResult}");
    }

    /// <summary>
    /// Calls Method on the first component of the named object that declares it (inspector mode:
    /// only methods marked [Button]). Arguments are converted to the parameter types; a component
    /// parameter takes an object name.
    /// </summary>
    void Invoke(string spec, string method, string[] args, bool inspectorButton)
    {
        // Any object qualifies, active or not, and without #n the last match is used.
        var go = One(spec, g => true, "object");
        // Non-public and static methods are searched too; DeclaredOnly together with the base-type
        // walk visits each class's own methods from the most derived type up to Component.
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        foreach (var c in go.GetComponents<Component>())
        {
            // Components comparing equal to null are skipped.
            if (c == null) continue;
            for (var t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                // A candidate needs the name, the attribute when inspectorButton is set (matched
                // by the type name ButtonAttribute alone), and a fitting word count: two required
                // parameters and one optional take two or three arguments.
                var candidates = t.GetMethods(all | BindingFlags.DeclaredOnly).Where(m => m.Name == method
                    && (!inspectorButton || m.GetCustomAttributes(true).Any(x => x.GetType().Name == "ButtonAttribute"))
                    && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && args.Length <= m.GetParameters().Length)
                    .OrderBy(m => m.IsPublic ? 0 : 1).ToList();
                foreach (var m in candidates)
                {
                    var ps = m.GetParameters();
                    var values = new object[ps.Length];
                    bool fits = true;
                    for (int i = 0; i < ps.Length && fits; i++)
                    {
                        // Trailing parameters with no argument take their declared default values.
                        if (i >= args.Length) values[i] = ps[i].DefaultValue;
                        else fits = TryConvert(args[i], ps[i].ParameterType, out values[i]);
                    }
                    // A method whose arguments fail to convert is passed over for the next
                    // candidate, then the next class and component; only the first that fits is
                    // called.
                    if (!fits) continue;
                    var result = m.Invoke(m.IsStatic ? null : c, values);
                    // Only non-void results are printed, with null as the word null.
                    if (m.ReturnType != typeof(void)) output.WriteLine("=> " + (result ?? "null"));
                    return;
                }
            }
        }
        throw new ArgumentException($"{ScreenView.PathOf(go)} has no {(inspectorButton ? "[Button] " : "")}method {method} taking {args.Length} argument(s)");
    }

    /// <summary>
    /// Tries, in order: strings as given, bool ("on" or what bool.Parse accepts), enum names
    /// case-insensitively, a component or GameObject by object name, a public static Parse(string)
    /// returning the type, then Convert.ChangeType. Any exception becomes false so Invoke can try
    /// another method.
    /// </summary>
    static bool TryConvert(string s, Type type, out object value)
    {
        value = null;
        try
        {
            if (type == typeof(string)) value = s;
            else if (type == typeof(bool)) value = s == "on" || bool.Parse(s);
            else if (type.IsEnum) value = Enum.Parse(type, s, true);
            else if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
            {
                // Object arguments honour "#n" as well; without it pick is 1, the first match,
                // unlike One's top match.
                var found = Find(s, g => type == typeof(GameObject) || g.GetComponent(type) != null, out int pick);
                if (found.Count < pick) return false;
                value = type == typeof(GameObject) ? (object)found[pick - 1] : found[pick - 1].GetComponent(type);
            }
            else if (type.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string) }, null) is MethodInfo parse
                && parse.ReturnType == type)
                value = parse.Invoke(null, new object[] { s }); // e.g. Credit "100 gem"
            else value = Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
