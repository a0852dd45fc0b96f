// The start: does the engine's part. It builds the scenes in code (Scenes.cs), loads the first one and runs frames
// while it reads typed commands, one a line, from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] arguments)
    {
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        string scene = "main";
        for (int i = 0; i + 1 < arguments.Length; i += 2)
        {
            switch (arguments[i])
            {
                case "--scene":
                    scene = arguments[i + 1];
                    break;
                case "--seed":
                    UnityEngine.Random.InitState(int.Parse(arguments[i + 1]));
                    break;
                case "--data":
                    Application.persistentDataPath = Path.GetFullPath(arguments[i + 1]);
                    break;
                default:
                    Console.Error.WriteLine("usage: Game [--scene main|test|tools] [--seed N] [--data FOLDER]");
                    return 2;
            }
        }
        Directory.CreateDirectory(Application.persistentDataPath);
        if (!Scenes.Register(scene))
        {
            Console.Error.WriteLine("unknown scene: " + scene);
            return 2;
        }

        string line;
        Engine.Frame();
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            if (!Run(line.Trim()))
            {
                break;
            }
        }
        return 0;
    }

    private static void Frames(int count)
    {
        for (int i = 0; i < count && !Engine.QuitRequested; i++)
        {
            Engine.Frame();
        }
    }

    private static bool Run(string line)
    {
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : "";
        switch (words[0])
        {
            case "tap":
                float x = words.Length > 1 && words[1] == "right" ? Screen.width * 0.75f : Screen.width * 0.25f;
                Input.Press(0, new Vector3(x, Screen.height * 0.5f, 0));
                Frames(1);
                Input.Release(0);
                Frames(1);
                break;
            case "key":
                KeyCode key;
                if (!Enum.TryParse(argument, true, out key))
                {
                    Console.WriteLine("no key " + argument);
                    break;
                }
                Input.Press(key);
                Frames(1);
                Input.Release(key);
                Frames(1);
                break;
            case "click":
                Click(argument);
                Frames(1);
                break;
            case "type":
                Type(words.Length > 1 ? words[1] : "", words.Length > 2 ? words[2] : "");
                Frames(1);
                break;
            case "wait":
                Frames((int)Math.Round(float.Parse(argument) * 60));
                break;
            case "select":
                RTAnimationCurve editor = UnityEngine.Object.FindObjectOfType<RTAnimationCurve>();
                if (editor == null)
                {
                    Console.WriteLine("no curve editor");
                    break;
                }
                editor.Select(int.Parse(words[1]), int.Parse(words[2]));
                Frames(1);
                break;
            case "network":
                Application.internetReachability = argument == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "show":
                Show(argument);
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
        return true;
    }

    private static string Label(GameObject gameObject)
    {
        Text text = gameObject.GetComponentInChildren<Text>();
        return text == null ? null : text.text;
    }

    private static void Click(string name)
    {
        foreach (Selectable selectable in Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Selectable>()))
        {
            if (!(selectable is Button || selectable is Toggle) || (selectable.name != name && Label(selectable.gameObject) != name))
            {
                continue;
            }
            if (!selectable.interactable)
            {
                Console.WriteLine(name + " is not interactable");
            }
            else if (selectable is Button)
            {
                ((Button)selectable).onClick.Invoke();
            }
            else
            {
                ((Toggle)selectable).isOn = !((Toggle)selectable).isOn;
            }
            return;
        }
        if (GUILayout.DrawnButtons.Contains(name))
        {
            GUILayout.Click(name);
            return;
        }
        Console.WriteLine("nothing to click named " + name);
    }

    private static void Type(string name, string text)
    {
        foreach (InputField field in Engine.Objects.Where(o => o.activeInHierarchy && o.name == name).Select(o => o.GetComponent<InputField>()).Where(f => f != null))
        {
            if (!field.interactable)
            {
                Console.WriteLine(name + " is not interactable");
                return;
            }
            field.text = text;
            field.onEndEdit.Invoke(text);
            return;
        }
        Console.WriteLine("no input field named " + name);
    }

    private static string PathOf(Transform transform)
    {
        return transform.parent == null ? transform.name : PathOf(transform.parent) + "/" + transform.name;
    }

    private static void Show(string filter)
    {
        foreach (GameObject gameObject in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            string path = PathOf(gameObject.transform);
            if (!path.Contains(filter))
            {
                continue;
            }
            Vector3 position = gameObject.transform.position;
            string line = path + string.Format(" ({0:0.00}, {1:0.00}, {2:0.00})", position.x, position.y, position.z);
            Text text = gameObject.GetComponent<Text>();
            Graphic graphic = gameObject.GetComponent<Graphic>();
            SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();
            Selectable selectable = gameObject.GetComponent<Selectable>();
            InputField field = gameObject.GetComponent<InputField>();
            line += text != null ? " text=\"" + text.text.Replace("\n", "\\n") + "\"" : "";
            line += field != null ? " text=\"" + field.text + "\"" : "";
            line += graphic != null ? " color=" + graphic.color : "";
            line += sprite != null ? " color=" + sprite.color : "";
            line += selectable != null ? " interactable=" + selectable.interactable : "";
            line += selectable is Toggle ? " isOn=" + ((Toggle)selectable).isOn : "";
            Console.WriteLine(line);
        }
        foreach (string label in GUILayout.DrawnButtons)
        {
            Console.WriteLine("[IMGUI button] " + label);
        }
        Console.WriteLine("AudioListener.volume=" + AudioListener.volume.ToString("0.00") + " Time.timeScale=" + Time.timeScale.ToString("0.00") + (Scenes.Mixer != null ? " mixer: " + Scenes.Mixer : ""));
    }
}
