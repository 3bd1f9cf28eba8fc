// The start: boots the persistent objects, loads the scene named on the command line (Title when
// none) and plays it with commands read from standard input, one a line, a step after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.Boot(args.Length > 0 ? args[0] : "Title");
        string line;
        while ((line = Console.ReadLine()) != null && Commands.Run(line)) { }
        return Engine.Errors == 0 ? 0 : 1;
    }
}

public static class Commands
{
    /// <summary>Runs one command in a step, as input lands in a frame; false for quit.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) { return true; }
        if (words[0] == "quit") { return false; }
        Engine.Write("> " + line);
        if (words[0] == "wait") { Engine.Run(double.Parse(words[1], CultureInfo.InvariantCulture)); }
        else { Engine.Step(() => Do(words)); }
        return true;
    }

    static void Do(string[] words)
    {
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "tap": Tap(arg, words.Length > 2 ? int.Parse(words[2]) : (int?)null); break;
            case "show": Named(arg)?.SetActive(true); break;
            case "hide": Named(arg)?.SetActive(false); break;
            case "drag": Drag(arg, words.Length > 2 ? words[2] : null); break;
            case "scene": SceneManager.LoadScene(arg); break;
            case "look": Look(arg); break;
            default: Engine.Write("unknown command " + words[0]); break;
        }
    }

    /// <summary>
    /// A finger on a button: an active object with an EventTrigger fires its tap when the trigger
    /// is enabled; otherwise the public method of that name on a behaviour of an active object.
    /// </summary>
    static void Tap(string name, int? number)
    {
        EventTrigger trigger = GameObject.Find(name)?.GetComponent<EventTrigger>();
        if (trigger != null)
        {
            if (trigger.enabled && trigger.onTap != null) { Engine.Guard("tap " + name, trigger.onTap); }
            return;
        }
        object[] args = number.HasValue ? new object[] { number.Value } : new object[0];
        foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public, null,
                    number.HasValue ? new[] { typeof(int) } : Type.EmptyTypes, null);
                if (m != null)
                {
                    Engine.Guard(b.GetType().Name + "." + name, () => m.Invoke(b, args));
                    return;
                }
            }
        }
        Engine.Write("nothing to tap: " + name);
    }

    /// <summary>
    /// Drags the active item carrying the script and drops it over the active object with the tag:
    /// begin drag, drag, trigger enter, end drag, and the trigger exit of the snap back.
    /// </summary>
    static void Drag(string script, string tag)
    {
        Type type = typeof(UIManager).Assembly.GetType(script);
        Component item = type == null ? null : Engine.Objects
            .Where(o => o.activeInHierarchy).Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null);
        if (item == null)
        {
            Engine.Write("nothing to drag: " + script);
            return;
        }
        PointerEventData data = new PointerEventData();
        GameObject target = Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
        Collider2D collider = target == null ? null : target.GetComponent<Collider2D>() ?? target.AddComponent<Collider2D>();
        Engine.Guard("drag " + script, () =>
        {
            ((IBeginDragHandler)item).OnBeginDrag(data);
            ((IDragHandler)item).OnDrag(data);
            if (collider != null) { Engine.Send(item, "OnTriggerEnter2D", collider); }
            ((IEndDragHandler)item).OnEndDrag(data);
            if (collider != null) { Engine.Send(item, "OnTriggerExit2D", collider); }
        });
    }

    /// <summary>An object of the scene by name, inactive ones too.</summary>
    public static GameObject Named(string name)
    {
        GameObject go = Engine.Objects.FirstOrDefault(o => o.name == name);
        if (go == null) { Engine.Write("no object " + name); }
        return go;
    }

    static void Look(string name)
    {
        GameObject go = Named(name);
        if (go == null) { return; }
        string state = (go.activeInHierarchy ? "shown" : "hidden") + ", tag " + go.tag + ", at " + go.transform.localPosition;
        Text text = go.GetComponent<Text>();
        Image image = go.GetComponent<Image>();
        if (text != null) { state += ", text \"" + text.text + "\""; }
        if (image != null) { state += ", sprite " + (image.sprite == null ? "none" : image.sprite.name) + ", color " + image.color; }
        Engine.Write("look " + name + ": " + state);
    }
}
