/*
 * Turns text commands into input for the engine and reports what the screen shows. Run splits a
 * line into words and picks an action by the first word and the word count. It runs that action
 * inside Engine.Step, so the action's effect and the frame come together, and it returns the
 * action's text, usually empty or an error. Click calls a method by reflection, Drag sends the
 * three drag events, and Contact sends a trigger or collision message to both objects. Screen
 * lists the active scene, panels, buttons and texts and, in a level, the game's state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static System.FormattableString;

/// <summary>
/// The engine's input: one command a line, taps, drags and contacts, then one frame.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Loads the main menu and runs its first frame.
    /// </summary>
    public static void Start()
    {
        // Register fills Engine.Scenes with a builder for each scene name, MainMenu among them,
        // before that name is loaded.
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Engine.Step();
        Engine.Step();
    }

    /// <summary>
    /// A blank line gives "". A line whose word count doesn't fit its command, such as "drag Tool
    /// 1", falls to the default and is reported as unknown.
    /// </summary>
    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        Func<string> input;
        switch (words[0])
        {
            case "click" when words.Length >= 3:
                // Words after the third are joined back into one argument, so "click X M a b"
                // passes "a b". With only three words the argument is empty, and a method with no
                // parameter is looked up.
                input = () => Click(words[1], words[2], string.Join(" ", words.Skip(3)));
                break;
            case "drag" when words.Length == 4:
                input = () => Drag(words[1], new Vector2(Number(words[2]), Number(words[3])));
                break;
            case "touch" when words.Length == 3:
                input = () => Contact(words[1], words[2], (a, b) => a.SendMessage("OnTriggerEnter", b.GetComponent<Collider>()));
                break;
            case "leave" when words.Length == 3:
                input = () => Contact(words[1], words[2], (a, b) => a.SendMessage("OnTriggerExit", b.GetComponent<Collider>()));
                break;
            case "collide" when words.Length == 3:
                input = () => Contact(words[1], words[2], (a, b) => a.SendMessage("OnCollisionEnter", new Collision(b)));
                break;
            case "wait" when words.Length == 2:
                // Engine.Run gets the number before the usual frame. The input itself does nothing
                // and returns "".
                Engine.Run(Number(words[1]));
                input = () => "";
                break;
            case "screen":
                return Screen();
            case "quit":
                Application.Quit();
                return "";
            default:
                return "unknown command: " + line;
        }
        string output = "";
        // The input runs within the frame Step takes and sets output there, so output is read only
        // after Step returns.
        Engine.Step(() => output = input());
        return output;
    }

    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    static GameObject Live(string nameOrTag)
    {
        // An active object whose name matches wins over one whose tag matches. Inactive objects
        // are never found, so a hidden object gives "no live object".
        return Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == nameOrTag) ?? Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == nameOrTag);
    }

    // A button's persistent call: the first component of the object with that method, else the
    // object itself (SetActive); an argument naming an object passes its component of the
    // parameter's type.
    static string Click(string objectName, string method, string argument)
    {
        var target = Engine.Objects.FirstOrDefault(o => o.name == objectName);
        if (target == null) return "no object " + objectName;
        int count = argument.Length > 0 ? 1 : 0;
        // Components come first in GetComponents order and the GameObject last, so SetActive is
        // reached only when no component has the method.
        foreach (object receiver in target.GetComponents<Component>().Cast<object>().Append(target))
        {
            // GetMethods lists public methods only. The first one with that name and parameter
            // count is used.
            var m = receiver.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == count);
            if (m == null) continue;
            object[] args = count == 0 ? new object[0] : new[] { Argument(m.GetParameters()[0].ParameterType, argument) };
            try { m.Invoke(receiver, args); }
            catch (TargetInvocationException e) { return e.InnerException.ToString(); }
            return "";
        }
        return "no handler " + method + " on " + objectName;
    }

    static object Argument(Type type, string argument)
    {
        // A Component parameter takes the first object with that name, active or not, and passes
        // its component of that type. For example, SoundButton(Image) with "SoundButton" passes
        // that button's Image.
        if (typeof(Component).IsAssignableFrom(type))
            return Engine.Objects.First(o => o.name == argument).GetComponent(type);
        // Other types are converted from the text: "20" to int gives 20, and "true" to bool gives
        // true.
        return Convert.ChangeType(argument, type, CultureInfo.InvariantCulture);
    }

    static string Drag(string objectName, Vector2 delta)
    {
        var target = Live(objectName);
        if (target == null) return "no live object " + objectName;
        var data = new PointerEventData { delta = delta };
        foreach (var handler in target.GetComponents<IBeginDragHandler>()) handler.OnBeginDrag(data);
        foreach (var handler in target.GetComponents<IDragHandler>()) handler.OnDrag(data);
        foreach (var handler in target.GetComponents<IEndDragHandler>()) handler.OnEndDrag(data);
        return "";
    }

    // Both objects get the message about the other, as a physics contact sends it.
    static string Contact(string first, string second, Action<GameObject, GameObject> send)
    {
        var a = Live(first);
        var b = Live(second);
        // If either object is missing, no message is sent, and the first missing name is reported.
        if (a == null || b == null) return "no live object " + (a == null ? first : second);
        send(a, b);
        send(b, a);
        return "";
    }

    public static string Screen()
    {
        var shown = Engine.Objects.Where(o => o.activeInHierarchy).ToList();
        // Panels are names containing Panel or Store that don't end in Controller, so StorePanel3
        // and StarsStore are listed but StorePanelController is not. Each active Text adds a line
        // with its name and text.
        return "scene: " + SceneManager.GetActiveScene().name
            + "\npanels: " + string.Join(", ", shown.Where(o => (o.name.Contains("Panel") || o.name.Contains("Store")) && !o.name.EndsWith("Controller")).Select(o => o.name))
            + "\nbuttons: " + string.Join(", ", shown.Where(o => o.name.Contains("Button")).Select(o => o.name))
            + string.Concat(shown.Select(o => o.GetComponent<Text>()).Where(t => t != null).Select(t => "\n" + t.name + ": " + t.text))
            + Level(shown);
    }

    // The level's state as the renderer would show it: hearts, speed, slow motion, items and, on
    // Level_4, the stumps, long logs and rings.
    static string Level(List<GameObject> shown)
    {
        var game = shown.Select(o => o.GetComponent<GameManager>()).FirstOrDefault(g => g != null);
        if (game == null) return "";
        var slider = shown.Select(o => o.GetComponent<Slider>()).FirstOrDefault(s => s != null);
        // Hearts count the active heart icons. Speed has two decimals, so 1 reads 1.00. Items are
        // grouped by name, so two Clock objects and one Star give "Clock x2, Star x1".
        string text = Invariant($"\nhearts: {game.hearts.Count(h => h.activeInHierarchy)}\nconveyor speed: {game.conveyorSpeed:0.00}")
            + (slider == null ? "" : Invariant($"\nslow motion: {slider.value} of {slider.maxValue}"))
            + "\nitems: " + string.Join(", ", shown.Where(o => o.GetComponent<ItemController>() != null).GroupBy(o => o.name).Select(g => g.Key + " x" + g.Count()));
        if (game.sceneName != "Level_4") return text;
        // A ring with isScale reports its scale height, any other ring its z position.
        return text + string.Concat(shown.Select(o => o.GetComponent<StumpMove>()).Where(s => s != null).Select(s => Invariant($"\n{s.name} velocity: {s.sutmpRB.velocity.z}")))
            + "\nlong logs: " + shown.Count(o => o.tag == "LongLog")
            + string.Concat(shown.Select(o => o.GetComponent<StartRing>()).Where(r => r != null).Select(r => Invariant($"\n{r.name} {(r.isScale ? "height" : "depth")}: {(r.isScale ? r.transform.localScale.y : r.transform.position.z)}")));
    }
}
