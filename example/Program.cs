// The host's part: loads a scene, reads typed lines as the keyboard, runs the frames and prints what changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Starts at 1 once the scene is loaded; Run raises it once per frame run, so after "3" from
    /// frame 1 the header reads frame 4, the number of the next frame.
    /// </summary>
    static int frame;
    /// <summary>
    /// The last line printed for each object; Print compares against it so that only objects whose
    /// line changed are printed again.
    /// </summary>
    static readonly Dictionary<GameObject, string> shown = new Dictionary<GameObject, string>();

    public static void Main(string[] args)
    {
        // Ends the whole process with exit code 0 when quitting is raised, so the read loop below
        // stops with it.
        Application.quitting += () =>
        {
            Console.WriteLine("Application quit");
            Environment.Exit(0);
        };
        Scenes.Load(args.Length > 0 ? args[0] : Scenes.BuildList[0]);
        frame = 1;
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Input set through Hold for the previous line is released first, even for an empty
            // line, so a line's tokens hold only for the frames of that line.
            Input.ReleaseAll();
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "click")
            {
                // A name may contain spaces: "click Start Button" finds "Start Button", though
                // runs of spaces collapse to one.
                string name = string.Join(" ", words.Skip(1));
                Button button = GameObject.Find(name)?.GetComponent<Button>();
                // A missing, disabled or non-interactable button is refused with a message, but
                // one frame still runs.
                if (button != null && button.enabled && button.interactable)
                {
                    button.onClick.Invoke();
                }
                else
                {
                    Console.WriteLine(name + " can't be clicked");
                }
                Run(1);
            }
            else if (words[0] == "drag" && words.Length > 2)
            {
                // Every word between "drag" and the last one forms the name, and the last is the
                // value: "drag Volume Bar 0.5" sets "Volume Bar" to 0.5; an unknown name is
                // ignored and a frame still runs.
                Scrollbar scrollbar = GameObject.Find(string.Join(" ", words.Skip(1).SkipLast(1)))?.GetComponent<Scrollbar>();
                if (scrollbar != null)
                {
                    scrollbar.value = float.Parse(words[^1], CultureInfo.InvariantCulture);
                }
                Run(1);
            }
            else if (int.TryParse(words[0], out int frames))
            {
                foreach (string token in words.Skip(1))
                {
                    Hold(token);
                }
                Run(frames);
            }
            else
            {
                Console.Error.WriteLine("Lines are: N [Axis=value] [KeyCode] [Button]..., click Name, or drag Name value");
            }
        }
    }

    // Name=value an axis, a KeyCode name a key, any other word a virtual button
    static void Hold(string token)
    {
        // "Horizontal=-1" splits into two parts and sets that axis; a token with two '=' signs
        // gives three parts and falls through to the key and button checks.
        string[] axis = token.Split('=');
        if (axis.Length == 2)
        {
            Input.SetAxis(axis[0], float.Parse(axis[1], CultureInfo.InvariantCulture));
        }
        else if (Enum.TryParse(token, out KeyCode key))
        {
            Input.SetKey(key, true);
        }
        else
        {
            Input.SetButton(token, true);
        }
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++, frame++)
        {
            Engine.RunFrame();
        }
        Print();
    }

    // one line for each object whose scripts, text, button, animator, sound or position changed since the last print
    static void Print()
    {
        // The header lists every loaded scene in load order.
        Console.WriteLine($"frame {frame}  scene {string.Join(", ", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name))}");
        foreach (GameObject gameObject in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject))
        {
            // Objects with only a transform and physics are never printed nor stored in shown.
            if (gameObject.GetComponents<Component>().All(c => c is Transform || c is Collider2D || c is Rigidbody2D))
            {
                continue;
            }
            string line = Describe(gameObject);
            // An object seen for the first time gives null here, so it is always printed once.
            if (shown.GetValueOrDefault(gameObject) != line)
            {
                Console.WriteLine("  " + line);
            }
            shown[gameObject] = line;
        }
    }

    static string Describe(GameObject gameObject)
    {
        // the position of a child without scripts (a sound, a label) is left out: it moves with its parent
        bool placed = gameObject.transform.parent == null || gameObject.GetComponent<MonoBehaviour>() != null;
        // The position is cast to Vector2, so z is dropped; an unplaced object gets an empty part.
        List<string> parts = new List<string> { gameObject.name, placed ? ((Vector2)gameObject.transform.position).ToString() : "" };
        foreach (Component component in gameObject.GetComponents<Component>())
        {
            switch (component)
            {
                case MonoBehaviour script:
                    // Only public instance fields declared on the script's own class and typed
                    // bool or enum are shown, as " isOpen=True", so a change to a float or int
                    // field prints nothing.
                    parts.Add(script.GetType().Name + string.Concat(script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                        .Where(f => f.FieldType == typeof(bool) || f.FieldType.IsEnum).Select(f => $" {f.Name}={f.GetValue(script)}")));
                    break;
                case TextMeshProUGUI text:
                    // Newlines are escaped to keep the description on one line; alpha is shown
                    // only below 1.
                    parts.Add($"\"{text.text.Replace("\n", "\\n")}\"" + (text.enabled ? "" : " hidden") + (text.color.a < 1 ? $" alpha={text.color.a:0.00}" : ""));
                    break;
                case Button button:
                    parts.Add(button.enabled && button.interactable ? "clickable" : "not clickable");
                    break;
                case Animator animator:
                    // Parameters appear as stored integers, a bool as 0 or 1.
                    parts.Add("animator" + string.Concat(animator.parameters.Select(p => $" {p.Key}={p.Value}")));
                    break;
                case AudioSource sound:
                    parts.Add((sound.isPlaying ? "playing" : "silent") + $" volume={sound.volume:0.00}");
                    break;
                case SpriteRenderer sprite:
                    // A missing sprite leaves "sprite " with no name.
                    parts.Add("sprite " + sprite.sprite?.name);
                    break;
                case ParticleSystem particles:
                    parts.Add(particles.isPlaying ? "particles playing" : "particles stopped");
                    break;
            }
        }
        return string.Join("  ", parts);
    }
}
