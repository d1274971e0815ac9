/*
 * Boots the game, waits for a first menu or popup, then runs one command per line from standard
 * input until "quit" or end of input. Tap and Call find their targets through FindInScreens, whose
 * depth-first walk prunes whatever Drawn rejects, so only visible objects can be reached. Commands
 * that change the game run two frames afterwards, so their effects appear on the next "show". A
 * failing command prints "error:" with its message and the loop goes on.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Plays the Unity player: boots the game on the engine stand-in, then drives it from standard input.
public static class Program
{
    public static void Main()
    {
        new GameObject("Boot").AddComponent<Boot>();
        // Gives up after 600 steps; the command loop then starts even with no screen open.
        for (int i = 0; i < 600 && !Screens().Any(); i++)
        {
            EngineLoop.Step();
        }
        // Menus and popups settle under their canvases on the next frames.
        EngineLoop.Run(2);
        Show();

        string line;
        // ReadLine returns null at end of input, which ends the loop just as "quit" does.
        while ((line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries drops the gaps left by repeated spaces, so "tap  Ok" still gives
            // two words.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            try
            {
                switch (words[0])
                {
                    case "show": Show(); break;
                    case "frames": EngineLoop.Run(int.Parse(words[1])); break;
                    case "tap": Tap(words[1]); break;
                    case "call": Call(words[1], words.Skip(2).ToArray()); break;
                    // The phone sends the game to the background and back.
                    case "pause": EngineLoop.Pause(true); break;
                    case "resume": EngineLoop.Pause(false); break;
                    default: Console.WriteLine("commands: show, frames N, tap NAME, call TYPE[#N].METHOD [ARG...], pause, resume, quit"); break;
                }
            }
            catch (Exception e)
            {
                // Reflection wraps exceptions thrown inside an invoked method in
                // TargetInvocationException, so the inner message is printed when there is one; a
                // missing argument shows as an index error.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
        Application.Quit();
    }

    // The open menus and popups: active root objects that hold one.
    static GameObject[] Screens()
    {
        return EngineLoop.Roots.Where(go => go != null && go.activeInHierarchy
            && (go.GetComponentInChildren<Menu>() != null || go.GetComponentInChildren<Popup>() != null
                || go.GetComponentInChildren<MenuCheats>() != null)).ToArray();
    }

    static void Show()
    {
        // The played location, as the game scene would draw it.
        if (GameManager.IsCreated())
        {
            // Read only once IsCreated says the manager exists, so Instance is never touched
            // before then; with no game running only the screens print.
            GameplayLocation location = GameManager.Instance.Location;
            Console.WriteLine(location.Config.GetName().Localize() + ", weather " + location.Weather + ", " + location.LocalTime.ToString("HH:mm"));
        }
        foreach (GameObject root in Screens())
        {
            Print(root.transform, 0);
        }
    }

    static void Print(Transform t, int depth)
    {
        if (!Drawn(t)) return;
        string shows = "";
        // Each component adds at most one tag, tried as text, then sprite, then button; text with
        // nothing in it or an image with no sprite adds none.
        foreach (Component c in t.GetComponents<Component>())
        {
            if (c is TMPro.TextMeshProUGUI tmp && !string.IsNullOrEmpty(tmp.text)) shows += " \"" + tmp.text + "\"";
            else if (c is Image image && image.sprite != null) shows += " (sprite " + image.sprite.name + ")";
            else if (c is Button button) shows += button.interactable ? " [button]" : " [button, not interactable]";
        }
        Console.WriteLine(new string(' ', depth * 2) + t.gameObject.name + shows);
        for (int i = 0; i < t.childCount; i++)
        {
            Print(t.GetChild(i), depth + 1);
        }
    }

    // Active, and not on a canvas that draws nothing (a menu below the top one).
    static bool Drawn(Transform t)
    {
        Canvas canvas = t.GetComponent<Canvas>();
        // activeSelf is enough because Print and Find stop at the first undrawn ancestor and never
        // reach its children; for a root it equals activeInHierarchy.
        return t.gameObject.activeSelf && (canvas == null || canvas.enabled);
    }

    static GameObject Find(Transform t, Func<GameObject, bool> match)
    {
        if (!Drawn(t)) return null;
        if (match(t.gameObject)) return t.gameObject;
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject found = Find(t.GetChild(i), match);
            if (found != null) return found;
        }
        return null;
    }

    static GameObject FindInScreens(Func<GameObject, bool> match)
    {
        // Searches every root, not only the screens Show prints, and walks a copy of Roots.
        foreach (GameObject root in EngineLoop.Roots.ToArray())
        {
            GameObject found = root != null ? Find(root.transform, match) : null;
            if (found != null) return found;
        }
        return null;
    }

    static void Tap(string name)
    {
        // A disabled button with that name is passed over, so a later interactable one of the same
        // name can still be tapped.
        GameObject go = FindInScreens(g => g.name == name && g.GetComponent<Button>() != null && g.GetComponent<Button>().interactable);
        if (go == null)
        {
            Console.WriteLine("no active button named " + name);
            return;
        }
        go.GetComponent<Button>().OnPointerClick(new PointerEventData());
        EngineLoop.Run(2);
    }

    static void Call(string target, string[] args)
    {
        // TYPE#N.METHOD: the Nth active component of that type, a row of a list.
        int dot = target.LastIndexOf('.');
        // The method is cut off at the last dot, so "Ns.Row#2.Run" splits into type "Ns.Row", row
        // 2 and method "Run"; a target with no dot throws and prints as an error.
        string[] typeAndRow = target.Substring(0, dot).Split('#');
        Type type = typeof(Boot).Assembly.GetType(typeAndRow[0]);
        // "#3" gives skip 2 and no "#" gives 0; an N of 0 or below starts under zero and never
        // counts down to it, so nothing is found.
        int skip = typeAndRow.Length > 1 ? int.Parse(typeAndRow[1]) - 1 : 0;
        // && keeps the countdown to objects that carry the component, counted in Find's
        // depth-first order.
        GameObject go = type == null ? null : FindInScreens(g => g.GetComponent(type) != null && skip-- == 0);
        if (go == null)
        {
            Console.WriteLine("no active " + target.Substring(0, dot));
            return;
        }
        // Only public methods are listed, and overloads are told apart by argument count alone;
        // when none matches, First throws.
        MethodInfo method = type.GetMethods().First(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Length == args.Length);
        // Enum arguments parse by name, ignoring case; other values convert with the invariant
        // culture, so "1.5" reads the same on any locale.
        object[] values = method.GetParameters().Select((p, i) => p.ParameterType.IsEnum
            ? Enum.Parse(p.ParameterType, args[i], true)
            : Convert.ChangeType(args[i], p.ParameterType, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        // A static method still needs an active instance on screen, because the lookup above has
        // to find one first.
        object result = method.Invoke(method.IsStatic ? null : go.GetComponent(type), values);
        if (result != null) Console.WriteLine(result);
        EngineLoop.Run(2);
    }
}
