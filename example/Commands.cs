/*
 * Turns one typed line into one action on the game. The first word picks the action, the second
 * names a target object, and any further words give numbers, or a method and its argument.
 * Commands that act are followed by one Host.Step of Frame. wait and show return before that step,
 * and so do an unknown word, a missing target and a caught parse error, which print "? " and the
 * line.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What a person does to the running game, one typed command at a time; a frame passes after each.
/// </summary>
public static class Commands
{
    /// <summary>
    /// The frame length handed to Host; fifty frames add up to 1.0.
    /// </summary>
    public const float Frame = 0.02f;

    public static void Execute(string line)
    {
        // Runs of spaces count as one, and a blank line yields no words and is ignored.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        // A null target sends call, down, drag, up and click to default.
        GameObject target = words.Length > 1 ? Host.Find(words[1]) : null;
        try
        {
            switch (words[0])
            {
                case "wait":
                    Host.Run(Number(words[1]), Frame);
                    return;
                case "show":
                    foreach (GameObject g in Host.Scene)
                        if (g.activeInHierarchy && g.GetComponent<Text>() is Text text && text.text != "")
                            Console.WriteLine(g.name + ": " + text.text);
                    return;
                case "key":
                    Host.PressKey(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "call" when target != null:
                    Call(target, words[2], words.Length > 3 ? words[3] : null);
                    break;
                case "down" when target != null:
                    Host.PointerDown(target, new Vector2(Number(words[2]), Number(words[3])));
                    break;
                case "drag" when target != null:
                    Host.PointerDrag(target, new Vector2(Number(words[2]), Number(words[3])));
                    break;
                case "up" when target != null:
                    Host.PointerUp(target);
                    break;
                case "click" when target != null:
                    Host.Click(target);
                    break;
                default:
                    Console.WriteLine("? " + line);
                    return;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            // Reached when words are missing, a number fails to parse, or the key name is no
            // KeyCode member.
            Console.WriteLine("? " + line);
            return;
        }
        Host.Step(Frame);
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same everywhere and "0,5" throws FormatException.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// A button's listener: a public method of the object itself or of one of its scripts.
    /// </summary>
    static void Call(GameObject target, string method, string argument)
    {
        // The GameObject is tried before its scripts, so "call Panel SetActive False" reaches
        // GameObject.SetActive; the first receiver with a match wins.
        foreach (object receiver in target.GetComponents<MonoBehaviour>().Prepend<object>(target))
        {
            MethodInfo found = receiver.GetType().GetMethods()
                .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (argument == null ? 0 : 1));
            if (found == null)
                continue;
            object[] arguments = argument == null ? null
                : new[] { Convert.ChangeType(argument, found.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            Host.Guard(() => found.Invoke(receiver, arguments));
            return;
        }
        // Unlike the other "?" replies, Execute still steps a frame after this one.
        Console.WriteLine("? " + target.name + " has no " + method);
    }
}
