/*
 * Drives the game from text commands. Start resets the engine with a seed, registers the three
 * scene builders and the prefabs, loads Menu and runs one frame. Execute splits a line into at
 * most three words and dispatches on the first. The click, type, slide and show handlers look
 * objects up through Active, so only live, active objects can be reached. Click finds component
 * methods by reflection, and any exception a command throws is printed instead of ending the run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The Unity player's part: registers the scenes and prefabs (Scenes.cs, Prefabs.cs), starts in
/// Menu, and runs one command at a time: click, type, slide, press, tick, show, quit.
/// </summary>
public static partial class Host
{
    public static void Start(int seed = 0)
    {
        EngineHost.Reset(seed);
        SceneManager.Register("Menu", BuildMenu);
        SceneManager.Register("Bridge", BuildBridge);
        SceneManager.Register("Stage", BuildStage);
        // Prefabs are registered before the first scene loads, so scenes loaded afterwards can
        // find them under their Resources paths.
        RegisterPrefabs();
        SceneManager.LoadScene("Menu");
        EngineHost.Tick(); // the first frame is on screen before the player can touch anything
    }

    /// <summary>Runs one command line; false once the game should stop (quit).</summary>
    public static bool Execute(string line, TextWriter output)
    {
        // The count of 3 keeps everything after the second word as one piece. For example, "type
        // CouponInput a b" gives w = {type, CouponInput, "a b"}, so typed text may hold spaces. A
        // blank line gives an empty array.
        string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // An empty array maps to the empty case, so a blank line does nothing and still
            // reports whether the game runs.
            switch (w.Length == 0 ? "" : w[0])
            {
                case "": break;
                case "click": Click(w, output); break;
                case "type":
                    // Only an active object with that exact name and an InputField is used. With
                    // no third word, the field is set to the empty string.
                    GameObject field = w.Length > 1 ? Active().FirstOrDefault(g => g.name == w[1] && g.GetComponent<InputField>()) : null;
                    if (field) field.GetComponent<InputField>().text = w.Length > 2 ? w[2] : "";
                    else output.WriteLine("no input field: " + (w.Length > 1 ? w[1] : ""));
                    break;
                case "slide":
                    GameObject knob = w.Length > 1 ? Active().FirstOrDefault(g => g.name == w[1] && g.GetComponent<Slider>()) : null;
                    float value = 0;
                    // Out-of-range numbers are clamped, not rejected: "slide SoundSlider 1.5" sets
                    // 1 and "-2" sets 0. Parsing uses the invariant culture, so a fraction needs a
                    // point.
                    if (!knob) output.WriteLine("no slider: " + (w.Length > 1 ? w[1] : ""));
                    else if (w.Length < 3 || !float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out value)) output.WriteLine("not a number: " + (w.Length > 2 ? w[2] : ""));
                    else knob.GetComponent<Slider>().value = Math.Clamp(value, 0f, 1f); // a drag stays within the slider's 0 to 1
                    break;
                case "press":
                    // Only these three keys are accepted, and only with exactly one argument.
                    if (w.Length == 2 && (w[1] == "Escape" || w[1] == "Jump" || w[1] == "Mouse0")) Input.Press(w[1]);
                    else output.WriteLine("usage: press Escape|Jump|Mouse0");
                    break;
                case "tick":
                    int n = 1;
                    // A missing count means one frame, and a negative count runs none.
                    if (w.Length > 1 && !int.TryParse(w[1], out n)) { output.WriteLine("usage: tick [N]"); break; }
                    // The loop stops at the first frame that sets Application.quitRequested, so no
                    // frames run after the game ends.
                    for (int i = 0; i < n && !Application.quitRequested; i++) EngineHost.Tick();
                    break;
                case "show": Show(output); break;
                case "quit": Application.Quit(); return false;
                default: output.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e)
        {
            // Click calls methods through MethodInfo.Invoke, which wraps their exceptions; the
            // inner one is printed so the message names the game's own error.
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            output.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
        }
        // A command such as tick can also end the game, so the result follows the quit flag rather
        // than the command.
        return !Application.quitRequested;
    }

    // A button: the public method Type.Method on the active component of that type, with an optional number.
    static void Click(string[] w, TextWriter output)
    {
        // LastIndexOf splits at the final dot, so "A.B.M" looks up type A.B and method M. A dot
        // must come after at least one character, so ".M" and a word with no dot are rejected.
        int dot = w.Length > 1 ? w[1].LastIndexOf('.') : -1;
        // Types are looked up by full name, and only in the assembly that holds MenuCanvas.
        Type type = dot > 0 ? typeof(MenuCanvas).Assembly.GetType(w[1].Substring(0, dot)) : null;
        if (type == null || !typeof(Component).IsAssignableFrom(type)) { output.WriteLine("no such type: " + (w.Length > 1 ? w[1] : "")); return; }
        string name = w[1].Substring(dot + 1);
        int given = w.Length > 2 ? 1 : 0, number = 0;
        if (given == 1 && !int.TryParse(w[2], out number)) { output.WriteLine("not a number: " + w[2]); return; }
        // This takes the first public instance method of that name whose required parameters
        // number no more than the words given, and whose total parameters number at least that
        // many. With one number given, M(int) and M(int, bool = false) match, while M() and M(int,
        // int) do not.
        MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m => m.Name == name
            && m.GetParameters().Count(p => !p.IsOptional) <= given && given <= m.GetParameters().Length);
        if (method == null) { output.WriteLine("no such method: " + w[1]); return; }
        // The first active object carrying the component wins. A disabled Behaviour is skipped,
        // but a plain Component such as a Transform is always eligible.
        Component target = Active().Select(g => Comp(g, type)).FirstOrDefault(c => c && (!(c is Behaviour) || ((Behaviour)c).enabled));
        if (!target) { output.WriteLine("no active " + type.Name); return; }
        // The single number fills the first parameter: as that enum's value if the parameter is an
        // enum, otherwise converted to the parameter type. Every other parameter takes its default
        // value.
        object[] args = method.GetParameters().Select((p, i) => i < given
            ? (p.ParameterType.IsEnum ? Enum.ToObject(p.ParameterType, number) : Convert.ChangeType(number, p.ParameterType, CultureInfo.InvariantCulture))
            : p.DefaultValue).ToArray();
        method.Invoke(target, args);
    }

    /// <summary>
    /// The parameterless generic GetComponent&lt;T&gt; is found once here and specialised per call
    /// in Comp, so a component can be fetched by a Type known only at run time.
    /// </summary>
    static readonly MethodInfo getComponent = typeof(GameObject).GetMethods()
        .First(m => m.Name == "GetComponent" && m.IsGenericMethodDefinition && m.GetParameters().Length == 0);

    static Component Comp(GameObject go, Type type) => (Component)getComponent.MakeGenericMethod(type).Invoke(go, null);

    /// <summary>
    /// Returns a snapshot list: the truthiness test drops destroyed objects, and commands that
    /// create or destroy objects cannot disturb a caller's loop over this copy.
    /// </summary>
    static List<GameObject> Active() => EngineHost.Objects.Where(g => g && g.activeInHierarchy).ToList();

    static string PathOf(GameObject go)
    {
        string path = go.name;
        // Walks up the parents to build a path such as StageCanvas/BossPanel/BossName.
        for (Transform t = go.transform.parent; t; t = t.parent) path = t.gameObject.name + "/" + path;
        return path;
    }

    /// <summary>
    /// Rounds to two decimals in the invariant culture, with trailing zeros dropped: 0.456 gives
    /// "0.46" and 1 gives "1".
    /// </summary>
    static string Num(float v) => Math.Round(v, 2).ToString(CultureInfo.InvariantCulture);

    // What the screen shows: open panels, texts, pictures and tinted images, sliders, playing sounds.
    static void Show(TextWriter o)
    {
        foreach (GameObject go in Active())
        {
            string path = PathOf(go);
            // Panels are recognised by name only: an active object whose name ends in Panel, Box
            // or Screen is reported as open.
            if (go.name.EndsWith("Panel") || go.name.EndsWith("Box") || go.name.EndsWith("Screen")) o.WriteLine(path + ": [open]");
            Text text = go.GetComponent<Text>();
            if (text && text.enabled && !string.IsNullOrEmpty(text.text)) o.WriteLine(path + ": " + text.text.Replace("\n", "\\n"));
            Image image = go.GetComponent<Image>();
            if (image && image.enabled)
            {
                Animator animator = go.GetComponent<Animator>();
                string picture = image.sprite ? image.sprite.name
                    : animator && animator.runtimeAnimatorController ? animator.runtimeAnimatorController.name : null;
                Color c = image.color;
                // A white image reports no tint; any other colour prints its channels from 0 to
                // 255, so Color.red gives "255,0,0,255".
                string tint = c != Color.white ? string.Join(",", new[] { c.r, c.g, c.b, c.a }.Select(v => Mathf.RoundToInt(v * 255))) : null;
                float width = image.rectTransform.sizeDelta.x * go.transform.localScale.x;
                // Only an image with a positive width reports one, multiplied by the object's x
                // scale: the 200-wide HPBar at x scale 0.5 prints "width 100".
                string bar = image.rectTransform.sizeDelta.x > 0 ? "width " + Num(width) : null;
                if (tint != null || picture != null || bar != null)
                    o.WriteLine(path + ": [image " + string.Join(" ", new[] { tint, picture, bar }.Where(s => s != null)) + "]");
            }
            Slider slider = go.GetComponent<Slider>();
            if (slider && slider.enabled) o.WriteLine(path + ": [slider " + Num(slider.value) + "]");
            AudioSource audio = go.GetComponent<AudioSource>();
            if (audio && audio.isPlaying) o.WriteLine(path + ": [playing, volume " + Num(audio.volume) + "]");
        }
        GameObject player = GameObject.Find("Player");
        // The position is printed only while Stage is the active scene and an object named Player
        // exists.
        if (SceneManager.GetActiveScene().name == "Stage" && player)
            o.WriteLine("Player: position (" + player.transform.position.x.ToString("F2") + ", " + player.transform.position.y.ToString("F2") + ")");
    }
}
