/*
 * Drives the game without a screen. Boot resets the engine, lists the three scene builders and
 * loads the first. Command reads one text command and acts on it: it either points at a named
 * button or holds keys for a number of frames, steps the engine through Engine.Frame, and returns
 * what Screen reports. Screen lists the active scene's index, then its labels, image fills, the
 * sounds played since the last call (which it clears), and every object with an Animator or
 * Renderer. Buttons count only if the current scene's builder put them in Scenes.clicks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Does the host's part: loads the scenes, feeds keys and frames, and tells what the screen shows.
/// </summary>
public static class Host
{
    public static void Boot()
    {
        // Reset runs before any load, so coroutines, physics contacts, time, input and the quit
        // flag from an earlier run don't carry into the new one.
        Engine.Reset();
        // Clearing first keeps a second Boot from listing the three builders twice.
        SceneManager.buildList.Clear();
        SceneManager.buildList.AddRange(new Action[] { Scenes.Menu, Scenes.Office, Scenes.Tally });
        SceneManager.Load(0);
    }

    /// <summary>
    /// Runs one command and returns the screen after it, or a one-line error.
    /// </summary>
    public static string Command(string line)
    {
        // Runs of spaces collapse, so "  w   3 " gives the two words "w" and "3".
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && new[] { "hover", "leave", "click" }.Contains(words[0]))
        {
            GameObject button = GameObject.Find(words[1]);
            // Find only sees active scene objects, so a button under a hidden parent gets this
            // error. So does an active object missing from the click table, such as "Canvas".
            if (button == null || !Scenes.clicks.ContainsKey(button))
            {
                return "error: no button " + words[1];
            }
            Point(button, words[0]);
            // One frame with nothing held follows the action, so the returned screen already shows
            // what the action caused.
            Engine.Frame(new string[0]);
            return Screen();
        }
        int frames = 1;
        // && binds tighter than ||, so the count is checked only in two-word commands. "w 0", "w
        // x" and "a b c" are rejected, while "w" runs one frame.
        if (words.Length == 0 || words.Length > 2 || words.Length == 2 && (!int.TryParse(words[1], out frames) || frames < 1))
        {
            return "error: expected KEYS [FRAMES], hover NAME, leave NAME or click NAME";
        }
        // "-" holds nothing. Otherwise names join with '+', so "a+b 3" holds a and b together for
        // three frames.
        string[] keys = words[0] == "-" ? new string[0] : words[0].Split('+');
        string wrong = keys.FirstOrDefault(k => !Input.keys.Contains(k));
        if (wrong != null)
        {
            return "error: no key " + wrong + " (keys: " + string.Join(", ", Input.keys) + ")";
        }
        // The loop stops early once a script asks to quit, so fewer frames than asked may run.
        for (int i = 0; i < frames && !Application.quitRequested; i++)
        {
            Engine.Frame(keys);
        }
        return Screen();
    }

    /// <summary>
    /// A click calls the registered action directly and raises no pointer event. Hover and leave
    /// reach only the first component that handles the event, and do nothing when there is none.
    /// </summary>
    static void Point(GameObject button, string action)
    {
        if (action == "click")
        {
            Scenes.clicks[button]();
        }
        else if (action == "hover")
        {
            button.GetComponent<IPointerEnterHandler>()?.OnPointerEnter(new PointerEventData());
        }
        else
        {
            button.GetComponent<IPointerExitHandler>()?.OnPointerExit(new PointerEventData());
        }
    }

    public static string Screen()
    {
        // Each search goes through FindObjectsOfType, so only objects active in the hierarchy
        // appear.
        StringBuilder screen = new StringBuilder();
        screen.AppendLine("scene " + SceneManager.GetActiveScene().buildIndex);
        foreach (TextMeshProUGUI text in UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>())
        {
            screen.AppendLine("text " + text.name + ": " + text.text);
        }
        foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>())
        {
            screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "image {0}: fill {1:0.00}", image.name, image.fillAmount));
        }
        foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
        {
            source.played.ForEach(clip => screen.AppendLine("sound " + clip.name));
            // Clearing after reading shows each sound on exactly one screen: the first one taken
            // after it played.
            source.played.Clear();
        }
        // Every object has exactly one Transform, so this visits each active object once, in the
        // order the objects were made.
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject))
        {
            Animator animator = go.GetComponent<Animator>();
            Renderer renderer = go.GetComponent<Renderer>();
            if (animator || renderer)
            {
                screen.Append(go.name + " at " + go.transform.position);
                // Parameters come sorted by name. Floats show two decimals, so a speed of 1.5
                // reads " speed=1.50", and bools read True or False.
                screen.Append(animator ? string.Concat(animator.parameters.Select(p => " " + p.Key + "=" + Format(p.Value))) : "");
                screen.AppendLine(renderer ? " alpha " + Format(renderer.material.color.a) : "");
            }
        }
        // TrimEnd drops the last line break, so the caller's WriteLine adds no blank line.
        return screen.ToString().TrimEnd();
    }

    static string Format(object value)
    {
        return value is float f ? f.ToString("0.00", CultureInfo.InvariantCulture) : value.ToString();
    }
}
