// The start: opens the menu, then reads the host's input, one command a line, and prints what the
// screen shows after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class start
{
    /// <summary>
    /// Each frame advances 1/60 of a second, so "run 2.5" runs Math.Round(2.5 * 60) = 150 frames.
    /// </summary>
    const float step = 1f / 60;
    const string usage = "run SECONDS | click NAME | set NAME VALUE | press NAME | hold NAME | release NAME | axis NAME VALUE | mouse X Y";
    /// <summary>
    /// The joystick currently held through "hold". Each "mouse" command drags it until "release".
    /// </summary>
    static Joystick touched;

    public static void Main()
    {
        // The invariant culture makes float.Parse and the printed numbers use a dot, whatever the
        // machine's settings.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        scenes.setup();
        host.load(0);
        // The menu gets one frame before the first print.
        host.frame(step);
        show();
        string line;
        // The loop ends at the end of input or as soon as the game asks to quit. Blank lines are
        // skipped without printing.
        while (!host.quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            // A malformed number or a missing word prints the usage line and the loop goes on. Any
            // other exception stops the program.
            try { command(line.Trim()); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine("  ? " + usage); }
            show();
        }
        if (host.quit) Console.WriteLine("quit");
    }

    public static void command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // rest is everything after the command word, so names with spaces such as "New game" still
        // match.
        string rest = line.Substring(words[0].Length).Trim();
        // The joystick is looked up before the switch so that the when clauses send "hold" and
        // "release" to a joystick with that name. Any other name falls through to host.hold or
        // host.release as a button.
        Joystick joystick = host.objects.Select(g => g.GetComponent<Joystick>()).FirstOrDefault(j => j != null && j.gameObject.name == rest);
        switch (words[0])
        {
            case "run":
                // The loop runs round(seconds * 60) frames and stops early if a frame asks to
                // quit.
                for (int i = (int)Math.Round(float.Parse(words[1]) * 60); i > 0 && !host.quit; i--) host.frame(step);
                break;
            case "click":
                // LastOrDefault picks the last match in host.objects. The run scene has three
                // "Menu" buttons, so the last one created, in the pause menu, is the one clicked.
                Button button = host.objects.Select(g => g.GetComponent<Button>()).LastOrDefault(b => b != null && label(b) == rest);
                // Only a click the host accepts is followed by a frame.
                if (button == null || !host.click(button)) Console.WriteLine("  no button to click: " + rest);
                else host.frame(step);
                break;
            case "set":
                set(words[1], words[2]);
                break;
            case "press":
                // The press is followed by one frame.
                host.press(words[1]);
                host.frame(step);
                break;
            case "hold" when joystick != null:
                touched = joystick;
                // The pointer goes down at the current mouse position, so "mouse X Y" should come
                // first.
                joystick.OnPointerDown(pointer());
                break;
            case "hold":
                host.hold(words[1]);
                break;
            case "release" when joystick != null:
                joystick.OnPointerUp(pointer());
                touched = null;
                break;
            case "release":
                host.release(words[1]);
                break;
            case "axis":
                host.axis(words[1], float.Parse(words[2]));
                break;
            case "mouse":
                host.mouse(float.Parse(words[1]), float.Parse(words[2]));
                // Moving the mouse drags the held joystick, if there is one.
                touched?.OnDrag(pointer());
                break;
            default:
                Console.WriteLine("  ? " + usage);
                break;
        }
    }

    static PointerEventData pointer() => new PointerEventData { position = Input.mousePosition };

    static void set(string name, string value)
    {
        GameObject g = host.objects.FirstOrDefault(o => o.name == name);
        // The slider, toggle and dropdown are tried in that order. A toggle turns on only for
        // "on", "true" or "1", and anything else turns it off. A dropdown takes either a number as
        // its index or an option's text.
        if (g?.GetComponent<Slider>() is Slider slider) slider.value = float.Parse(value);
        else if (g?.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = value == "on" || value == "true" || value == "1";
        else if (g?.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown) dropdown.value = int.TryParse(value, out int index) ? index : dropdown.options.IndexOf(value);
        else Console.WriteLine("  nothing to set: " + name);
    }

    /// <summary>
    /// This gives the position closest to the camera. First cannot fail here because every GroupBy
    /// group holds at least one object.
    /// </summary>
    static Vector2 nearest(IEnumerable<GameObject> group) =>
        group.Select(g => (Vector2)g.transform.position).OrderBy(p => (p - (Vector2)Camera.main.transform.position).magnitude).First();

    /// <summary>
    /// A button is named by the text on its own object, or by its object name when it has none.
    /// </summary>
    static string label(Button b) => b.GetComponent<TMP_Text>()?.text ?? b.gameObject.name;

    static void show()
    {
        // A single snapshot is read, so every line of this print describes the same set of
        // objects.
        GameObject[] on = host.objects.ToArray();
        Console.WriteLine($"  scene {host.scene}" + (Time.timeScale == 0 ? ", time stopped" : ""));
        // Texts on buttons are left out here and listed under buttons instead.
        foreach (TMP_Text t in on.Select(g => g.GetComponent<TMP_Text>()).Where(t => t != null && t.GetComponent<Button>() == null))
            Console.WriteLine($"  {t.gameObject.name}: {t.text}");
        control control = UnityEngine.Object.FindFirstObjectByType<control>();
        if (control != null)
            Console.WriteLine($"  hearts: {control.health.Cast<Transform>().Count()} of {control.max_health.Cast<Transform>().Count()}");
        string[] panels = on.Where(g => g.tag == "Panel").Select(g => g.name).ToArray();
        if (panels.Length > 0) Console.WriteLine("  open: " + string.Join(", ", panels));
        // Only buttons that are both interactable and enabled are listed.
        Console.WriteLine("  buttons: " + string.Join(", ", on.Select(g => g.GetComponent<Button>()).Where(b => b != null && b.interactable && b.enabled).Select(label)));

        string controls = string.Join(", ", on.Select(g =>
            g.GetComponent<Slider>() is Slider s ? $"{g.name} {s.value:0.##}" :
            g.GetComponent<Toggle>() is Toggle t ? $"{g.name} {(t.isOn ? "on" : "off")}" :
            g.GetComponent<TMP_Dropdown>() is TMP_Dropdown d ? $"{g.name} {(d.options.Count > 0 ? d.options[d.value] : "")}" : null).Where(c => c != null));
        if (controls.Length > 0) Console.WriteLine("  controls: " + controls);
        // The display and mixer line appears only while a settings component exists. A mixer value
        // the mixer does not give back prints as "unset".
        if (on.Any(g => g.GetComponent<settings>() != null))
            Console.WriteLine($"  display: {Screen.width}x{Screen.height} {(Screen.fullScreen ? "fullscreen" : "windowed")}; mixer: " +
                string.Join(", ", new[] { "master", "music", "effects" }.Select(n => scenes.mixer.GetFloat(n, out float db) ? $"{n} {db:0.#} dB" : n + " unset")));

        // Root objects with a sprite are grouped by name, so three zombies print as "zombie x3
        // nearest (x, y)". A single object prints just its position.
        string[] sprites = on.Where(g => g.transform.parent == null && g.GetComponent<SpriteRenderer>() != null)
            .GroupBy(g => g.name).Select(g => $"{g.Key} {(g.Count() > 1 ? $"x{g.Count()} nearest " : "")}{nearest(g)}").ToArray();
        Console.WriteLine("  world: " + string.Join(", ", sprites) + (on.Any(g => g.GetComponent<dont_destroy>() != null) ? "; kept object" : ""));
        gun gun = UnityEngine.Object.FindFirstObjectByType<gun>();
        // Only the first gun found is reported. The player's flipX is shown as facing right.
        if (gun != null)
            Console.WriteLine($"  gun {gun.gameObject.name}: aims {gun.transform.eulerAngles.z:0}°, {(gun.GetComponent<SpriteRenderer>().flipY ? "flipped" : "upright")}, player faces {(gun.transform.parent.GetComponent<SpriteRenderer>().flipX ? "right" : "left")}; " +
                $"auto {(stats.auto ? "on" : "off")}; cursor {(Vector2)gun.cursor.position} turned {gun.cursor_image.eulerAngles.z:0}°; camera {(Vector2)Camera.main.transform.position}");
        // A joystick whose background is inactive prints as hidden. Otherwise it prints its
        // direction and where its background sits.
        string sticks = string.Join(", ", on.Select(g => g.GetComponent<Joystick>()).Where(j => j != null)
            .Select(j => j.background.gameObject.activeSelf ? $"{j.gameObject.name} {j.Direction} at {j.background.anchoredPosition}" : j.gameObject.name + " hidden"));
        if (sticks.Length > 0) Console.WriteLine("  joysticks: " + sticks);
    }
}
