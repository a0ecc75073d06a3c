// The host's part (stands in for the Unity player's first scene and for a person at the screen): the typed
// commands of the Player, one a line, each run between frames. Tests drive them through Commands.Run.
//   click PATH            the NGUI click: SendMessage("OnClick") on the object
//   press PATH down|up    the NGUI press: SendMessage("OnPress", true|false) on the object
//   type PATH TEXT        sets the object's UIInput.value
//   key NAME              presses that key (a KeyCode name, e.g. Escape) for one frame
//   mouse X Y [down|up]   moves the mouse (the one touch), pressing or releasing it
//   wait SECONDS          runs that many seconds of frames
//   tree [PATH]           prints the active hierarchy (under PATH), each UILabel with its text
//   quit                  ends the Player
// PATH is a hierarchy path whose first part is a root object's name, e.g. MyRoot/Camera_UI_Info/CenterAnchor.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Player
{
    public static class Commands
    {
        /// <summary>How a wait runs its frames: at once by default (tests); the Player paces them in real time.</summary>
        public static Action<float> Wait = seconds => EngineHost.Run(seconds);

        /// <summary>Runs one command line; false when it asks to quit.</summary>
        public static bool Run(string line, TextWriter output)
        {
            string[] words = line.Trim().Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return true;
            switch (words[0])
            {
                case "quit":
                    return false;
                case "wait":
                    if (words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                        Wait(seconds);
                    else
                        output.WriteLine("usage: wait SECONDS");
                    break;
                case "mouse":
                    Mouse(words.Skip(1).SelectMany(w => w.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToArray(), output);
                    break;
                case "click":
                    GameObject clicked = Find(words, 2, output);
                    if (clicked != null)
                        clicked.SendMessage("OnClick");
                    break;
                case "press":
                    string[] pressWords = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    GameObject pressed = pressWords.Length == 3 ? Find(pressWords, 2, output) : null;
                    if (pressed != null)
                        pressed.SendMessage("OnPress", pressWords[2] == "down");
                    else if (pressWords.Length != 3)
                        output.WriteLine("usage: press PATH down|up");
                    break;
                case "key":
                    if (words.Length == 2 && Enum.TryParse(words[1], out KeyCode key))
                    {
                        EngineHost.Key(key, true);
                        EngineHost.Frame();
                        EngineHost.Key(key, false);
                    }
                    else
                        output.WriteLine("usage: key NAME");
                    break;
                case "type":
                    GameObject field = Find(words, 3, output);
                    if (field != null)
                    {
                        UIInput input = field.GetComponent<UIInput>();
                        if (input == null)
                            output.WriteLine("no UIInput on " + words[1]);
                        else
                            input.value = words[2];
                    }
                    break;
                case "tree":
                    if (words.Length == 1)
                        foreach (GameObject root in EngineHost.Roots)
                            Tree(root.transform, 0, output);
                    else
                    {
                        Transform t = EngineHost.Find(words[1]);
                        if (t == null || !t.gameObject.activeInHierarchy)
                            output.WriteLine((t == null ? "no object " : "not active: ") + words[1]);
                        else
                            Tree(t, 0, output);
                    }
                    break;
                default:
                    output.WriteLine("unknown command: " + line.Trim());
                    break;
            }
            return true;
        }

        /// <summary>The active object at the path in words[1], or null (said on output); count is the words the command takes.</summary>
        static GameObject Find(string[] words, int count, TextWriter output)
        {
            if (words.Length < count)
            {
                output.WriteLine("usage: " + words[0] + " PATH" + (count > 2 ? " TEXT" : ""));
                return null;
            }
            Transform t = EngineHost.Find(words[1]);
            if (t == null || !t.gameObject.activeInHierarchy)
            {
                output.WriteLine((t == null ? "no object " : "not active: ") + words[1]);
                return null;
            }
            return t.gameObject;
        }

        static void Mouse(string[] args, TextWriter output)
        {
            if (args.Length < 2 || !float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                || !float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)
                || args.Length > 2 && args[2] != "down" && args[2] != "up")
            {
                output.WriteLine("usage: mouse X Y [down|up]");
                return;
            }
            EngineHost.Mouse(x, y, args.Length > 2 ? args[2] == "down" : (bool?)null);
        }

        static void Tree(Transform t, int depth, TextWriter output)
        {
            if (!t.gameObject.activeSelf)
                return;
            UILabel label = t.gameObject.GetComponents<UILabel>().FirstOrDefault();
            output.WriteLine(new string(' ', depth * 2) + t.name + (label == null ? "" : "  \"" + label.text + "\""));
            foreach (Transform child in t)
                Tree(child, depth + 1, output);
        }
    }
}
