using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The typed commands: wait, tap, swipe, tilt, click, show, get, load and drag. Touches and the
/// accelerometer go to the engine through Input.Feed; game time moves only by whole frames.
/// </summary>
public static class Commands
{
    static Vector3 tilt;

    public static void Execute(string line, TextWriter output)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            switch (words[0])
            {
                case "wait": Engine.Run(Number(words, 1)); break;
                case "tap":
                    var at = new Vector2(Number(words, 1), Number(words, 2));
                    Touch(TouchPhase.Began, at);
                    Touch(TouchPhase.Ended, at);
                    break;
                case "swipe":
                    Vector2 from = new Vector2(Number(words, 1), Number(words, 2)), to = new Vector2(Number(words, 3), Number(words, 4));
                    Touch(TouchPhase.Began, from);
                    Touch(TouchPhase.Moved, to);
                    Touch(TouchPhase.Ended, to);
                    break;
                case "tilt":
                    tilt = new Vector3(Number(words, 1), Number(words, 2), Number(words, 3));
                    Input.Feed(tilt);
                    break;
                case "click": Click(words, output); break;
                case "show": Show(output); break;
                case "get": Get(words, output); break;
                case "load":
                    SceneManager.LoadScene(string.Join(" ", words.Skip(1)));
                    Engine.Step();
                    break;
                case "drag": Drag(words); break;
                default: output.WriteLine("Unknown command '" + words[0] + "'. Commands: wait, tap, swipe, tilt, click, show, get, load, drag."); break;
            }
        }
        catch (CommandException e) { output.WriteLine(e.Message); }
        finally { Input.Feed(tilt); }
    }

    class CommandException : Exception { public CommandException(string message) : base(message) { } }

    static float Number(string[] words, int index)
    {
        if (index >= words.Length || !float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            throw new CommandException("'" + words[0] + "' needs a number in place " + index + ".");
        return value;
    }

    /// <summary>One frame with the first finger in this phase at this point.</summary>
    static void Touch(TouchPhase phase, Vector2 position)
    {
        Input.Feed(tilt, new UnityEngine.Touch { phase = phase, position = position });
        Engine.Step();
    }

    /// <summary>The object at a path of names from a root, the active one first.</summary>
    public static GameObject Find(string path)
    {
        var names = path.Split('/');
        var found = Engine.Roots.Where(r => r.name == names[0])
            .Select(r => names.Length == 1 ? r.transform : r.transform.Find(string.Join("/", names.Skip(1))))
            .Where(t => t != null).Select(t => t.gameObject).OrderByDescending(g => g.activeInHierarchy).FirstOrDefault();
        return found ?? throw new CommandException("Nothing is at '" + path + "'.");
    }

    public static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    /// <summary>
    /// Calls the method on each component that has it, as a button's, slider's or toggle's event would,
    /// after the click handlers;
    /// SetActive true|false is the object's own, as an event can call it too.
    /// </summary>
    static void Click(string[] words, TextWriter output)
    {
        if (words.Length < 3) throw new CommandException("Use: click PATH METHOD [ARG]");
        var target = Find(words[1]);
        string argument = words.Length > 3 ? string.Join(" ", words.Skip(3)) : null;
        if (words[2] == nameof(GameObject.SetActive) && argument != null && Convertible(argument, typeof(bool)))
        {
            target.SetActive(bool.Parse(argument));
            Engine.Step();
            return;
        }
        Reach(target, words[1]);
        var calls = Own<MonoBehaviour>(target)
            .Select(c => (c, method: c.GetType().GetMethods().FirstOrDefault(x => x.Name == words[2] && x.GetParameters().Length == (argument == null ? 0 : 1)
                && (argument == null || Convertible(argument, x.GetParameters()[0].ParameterType)))))
            .Where(call => call.method != null).ToList();
        if (calls.Count > 0)
        {
            foreach (var handler in Own<IPointerClickHandler>(target)) handler.OnPointerClick(new PointerEventData());
            foreach (var (component, method) in calls)
                try { method.Invoke(component, argument == null ? null : new[] { Convert(argument, method.GetParameters()[0].ParameterType) }); }
                catch (TargetInvocationException e) { output.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
            Engine.Step();
            return;
        }
        throw new CommandException("No component on '" + words[1] + "' has a method " + words[2] + (argument == null ? "()." : "(" + argument + ")."));
    }

    /// <summary>A finger reaches only an active, interactable object.</summary>
    static void Reach(GameObject target, string path)
    {
        if (!target.activeInHierarchy) throw new CommandException("'" + path + "' is not active.");
        if (target.GetComponent<Selectable>() is Selectable s && !s.interactable) throw new CommandException("'" + path + "' is not interactable.");
    }

    /// <summary>The object's own components of that type, not its children's.</summary>
    static List<T> Own<T>(GameObject target) => target.GetComponentsInChildren<T>(true).Where(c => ((Component)(object)c).gameObject == target).ToList();

    /// <summary>
    /// drag PATH AMOUNT: pointer down and begin drag, then the Slider's or Scrollbar's value set to
    /// AMOUNT or the ScrollRect's content moved AMOUNT along y, then end drag and pointer up, a frame
    /// after each. The content stops at its ends, as a ScrollRect holds it: its y stays within
    /// ±(content height − viewport height)/2, where the snap scripts put the first and last items.
    /// </summary>
    static void Drag(string[] words)
    {
        if (words.Length != 3) throw new CommandException("Use: drag PATH AMOUNT");
        float amount = Number(words, 2);
        var target = Find(words[1]);
        Slider slider = target.GetComponent<Slider>();
        Scrollbar scrollbar = target.GetComponent<Scrollbar>();
        ScrollRect scroll = target.GetComponent<ScrollRect>();
        if (!slider && !scrollbar && !scroll) throw new CommandException("'" + words[1] + "' has no Slider, Scrollbar or ScrollRect to drag.");
        Reach(target, words[1]);
        var pointer = new PointerEventData();
        Own<IPointerDownHandler>(target).ForEach(h => h.OnPointerDown(pointer));
        Own<IBeginDragHandler>(target).ForEach(h => h.OnBeginDrag(pointer));
        Engine.Step();
        if (slider) slider.value = amount;
        else if (scrollbar) scrollbar.value = amount;
        else
        {
            float margin = (scroll.content.sizeDelta.y - scroll.viewport.sizeDelta.y) / 2;
            Vector3 position = scroll.content.localPosition;
            scroll.content.localPosition = new Vector3(position.x, Mathf.Clamp(position.y + amount, -margin, margin), position.z);
        }
        Engine.Step();
        Own<IEndDragHandler>(target).ForEach(h => h.OnEndDrag(pointer));
        Own<IPointerUpHandler>(target).ForEach(h => h.OnPointerUp(pointer));
        Engine.Step();
    }

    static bool Convertible(string text, Type type)
    {
        try { Convert(text, type); return true; }
        catch (Exception) { return false; }
    }

    static object Convert(string text, Type type) =>
        type == typeof(string) ? text
        : type == typeof(bool) ? bool.Parse(text)
        : type.IsEnum ? Enum.Parse(type, text)
        : System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);

    /// <summary>The scene's name, each active Text with its path, and the labels drawn last frame.</summary>
    static void Show(TextWriter output)
    {
        output.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        foreach (var root in Engine.Roots.ToList())
            foreach (var text in root.GetComponentsInChildren<Text>(false).Where(t => t.enabled))
                output.WriteLine(PathOf(text.transform) + ": " + text.text);
        foreach (var label in GUI.Labels) output.WriteLine("GUI: " + label);
    }

    /// <summary>get PATH COMPONENT.MEMBER[.MEMBER]: a field or property of a component of the object at PATH.</summary>
    static void Get(string[] words, TextWriter output)
    {
        var names = words.Length == 3 ? words[2].Split('.') : new string[0];
        if (names.Length < 2) throw new CommandException("Use: get PATH COMPONENT.MEMBER");
        var target = Find(words[1]);
        object value = target.GetComponentsInChildren<Component>(true).FirstOrDefault(c => c.gameObject == target && IsNamed(c.GetType(), names[0]))
            ?? throw new CommandException("'" + words[1] + "' has no " + names[0] + ".");
        const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
        foreach (var name in names.Skip(1))
        {
            var type = value?.GetType() ?? throw new CommandException(name + " of null.");
            value = type.GetProperty(name, all) is PropertyInfo p ? p.GetValue(value)
                : type.GetField(name, all) is FieldInfo f ? f.GetValue(value)
                : throw new CommandException(type.Name + " has no member " + name + ".");
        }
        output.WriteLine(words[2] + " = " + (value is System.Collections.IList list ? string.Join(", ", list.Cast<object>()) : value));
    }

    static bool IsNamed(Type type, string name) => type != null && (type.Name == name || IsNamed(type.BaseType, name));
}
