// The start: plays Unity's part for the game's scripts. It loads the first scene (S0_InitScene), runs frames of a fixed
// step and passes on the player's input, read from standard input one command a line:
//   wait <seconds> | click <object> | press <object> | release <object> | drag <dx> <dy> <seconds>
//   focus <true|false> | action <name> | show | quit
// An object is named by its name or by the end of its path ("Btns/CancelBtn"). `--save <dir>` sets the save folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using LunarConsolePlugin;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    static Vector2 mouse = new Vector2(Screen.width / 2f, Screen.height / 2f);

    public static int Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--save")
                EngineHost.PersistentDataPath = args[i + 1];
        }
        // A scene named X holds a root object with the MonoBehaviour X; the game scene also holds the tester console's cheats.
        EngineHost.RegisterScene("S1_GameScene", () =>
        {
            new GameObject("S1_GameScene").AddComponent<S1_GameScene>();
            new GameObject("TestMode").AddComponent<TestMode>();
        });
        // Logs each enemy the player kills with what dealt the last blow (eHitComType: a bullet or a plane skill).
        var hitBy = typeof(EnemyCom).GetField("beHitComFrom", BindingFlags.NonPublic | BindingFlags.Instance);
        EvtDispatcher.AddListener(Events.OnEnemyDead, a =>
        {
            if ((bool)a[1] && a[0] is EnemyCom e)
                Console.WriteLine("[kill] " + e.name + " " + e.GetColor() + " by " + hitBy.GetValue(e));
        });
        EngineHost.LoadFirstScene("S0_InitScene");
        EngineHost.SendFocus(true);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                continue;
            Console.WriteLine("> " + line.Trim());
            string rest = string.Join(" ", words.Skip(1));
            try
            {
                if (words[0] == "quit")
                    break;
                Run(words, rest);
            }
            catch (Exception e)
            {
                Console.WriteLine("[Error] " + e);
            }
        }
        EngineHost.Quit();
        return 0;
    }

    static void Run(string[] words, string rest)
    {
        switch (words[0])
        {
            case "wait":
                EngineHost.Run(Num(words[1]));
                break;
            case "click":
                Click(rest);
                break;
            case "press":
            case "release":
                var pressed = Find(rest);
                if (pressed == null)
                    return;
                foreach (var c in pressed.GetComponents<MonoBehaviour>())
                {
                    if (words[0] == "press" && c is IPointerDownHandler down)
                        down.OnPointerDown(new PointerEventData(EventSystem.current));
                    if (words[0] == "release" && c is IPointerUpHandler up)
                        up.OnPointerUp(new PointerEventData(EventSystem.current));
                }
                break;
            case "drag":
                Drag(new Vector2(Num(words[1]), Num(words[2])), Num(words[3]));
                break;
            case "focus":
                EngineHost.SendFocus(words[1] == "true");
                break;
            case "action":
                if (!LunarConsole.RunAction(rest))
                    Console.WriteLine("no action " + rest);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
    }

    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Click(string name)
    {
        var go = Find(name);
        if (go == null)
            return;
        var selectable = go.GetComponent<Selectable>();
        if (selectable != null && (!selectable.interactable || !selectable.enabled))
        {
            Console.WriteLine("refused: " + name + " is not interactable");
            return;
        }
        var handlers = go.GetComponents<MonoBehaviour>().OfType<IPointerClickHandler>().ToList();
        if (handlers.Count == 0)
            Console.WriteLine("refused: " + name + " is not clickable");
        foreach (var h in handlers)
            h.OnPointerClick(new PointerEventData(EventSystem.current));
    }

    /// <summary>Holds the mouse, moves it by (dx, dy) screen pixels over the time given, then lets go.</summary>
    static void Drag(Vector2 delta, float seconds)
    {
        int frames = Math.Max(1, (int)Math.Round(seconds / EngineHost.FrameTime));
        var start = mouse;
        EngineHost.SetMouse(start, true);
        EngineHost.Step();
        for (int i = 1; i <= frames; i++)
        {
            mouse = start + delta * (i / (float)frames);
            EngineHost.SetMouse(mouse, true);
            EngineHost.Step();
        }
        EngineHost.SetMouse(mouse, false);
        EngineHost.Step();
    }

    /// <summary>The last active object so named, in scene order, so the panel on top wins.</summary>
    static GameObject Find(string name)
    {
        GameObject found = null;
        foreach (var root in EngineHost.RootObjects())
            Visit(root.transform, root.name, (t, path) =>
            {
                if (t.name == name || path.EndsWith("/" + name))
                    found = t.gameObject;
            });
        if (found == null)
            Console.WriteLine("no active object " + name);
        return found;
    }

    static void Visit(Transform t, string path, Action<Transform, string> visit)
    {
        if (!t.gameObject.activeInHierarchy)
            return;
        visit(t, path);
        foreach (Transform child in t)
            Visit(child, path + "/" + child.name, visit);
    }

    /// <summary>Each active panel under the UI root, with its active buttons, the texts it shows and its leaf images (with the fill of filled ones), where play objects and colour zones stand; then the time scale if not 1 and the sounds playing.</summary>
    static void Show()
    {
        var uiRoot = EngineHost.RootObjects().Select(r => r.transform.Find("UIRoot")).FirstOrDefault(t => t != null);
        if (uiRoot == null)
        {
            Console.WriteLine("(no UI)");
            return;
        }
        foreach (Transform panel in uiRoot)
        {
            if (!panel.gameObject.activeInHierarchy)
                continue;
            Console.WriteLine("[panel] " + panel.name);
            Visit(panel, panel.name, (t, path) =>
            {
                path = path == panel.name ? path : path.Substring(panel.name.Length + 1);
                var button = t.GetComponent<Button>();
                if (button != null)
                    Console.WriteLine("  [button] " + path + (button.interactable ? "" : " (disabled)"));
                var text = t.GetComponent<Text>();
                if (text != null && !string.IsNullOrEmpty(text.text))
                    Console.WriteLine("  [text] " + path + ": " + text.text.Replace("\n", " "));
                // Images that are neither buttons nor containers: badges, masks, on/off marks, skins.
                var image = t.GetComponent<Image>();
                if (button == null && image != null && t.Cast<Transform>().All(c => !c.gameObject.activeSelf))
                    Console.WriteLine("  [image] " + path + (image.type == Image.Type.Filled ? " fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : ""));
                // Where each plane, enemy, chest and colour zone in play stands (from the screen centre).
                if (t.parent.name == "ObjectsLayer" || t.GetComponent<Collider2DTriggerCom>() != null)
                    Console.WriteLine(FormattableString.Invariant($"  [at] {path} {t.position.x:0},{t.position.y:0}"));
            });
        }
        if (Time.timeScale != 1f)
            Console.WriteLine("[time] scale " + Time.timeScale.ToString("0.##", CultureInfo.InvariantCulture));
        foreach (var a in UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying))
            Console.WriteLine("[audio] " + a.name + " volume " + a.volume.ToString(CultureInfo.InvariantCulture));
    }
}
