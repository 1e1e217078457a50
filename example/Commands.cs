/*
 * Runs one command line by driving the engine a frame at a time. Run splits the line into at most
 * four words and switches on the first. The rest become input flags, messages, moves or scene
 * loads, with Engine.Frame called as often as the command needs. Tap stands for a press and a
 * release over two frames, and Show prints an object's tree with the state of its components. Run
 * catches missing words, unreadable numbers and unknown object names and prints one line for each.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The example's commands: frames, input and messages, as the engine and the device give them.
/// </summary>
public static class Commands
{
    static readonly Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);

    public static void Run(string line)
    {
        // At most four words: the fourth keeps the rest of the line, spaces included, so "send Obj
        // Say hello there" passes "hello there" as one argument.
        string[] words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.Length == 0 ? "" : words[0])
            {
                case "":
                    break;
                case "wait":
                    // Runs whole frames of FrameTime until the seconds are reached, and the
                    // half-frame margin keeps float drift from adding a frame. For wait 0.1 the
                    // limit is 0.09, so waited takes 0, 0.02, 0.04, 0.06 and 0.08 and five frames
                    // run; wait 0 runs none.
                    for (float waited = 0f; waited < Number(words[1]) - Engine.FrameTime / 2; waited += Engine.FrameTime)
                    {
                        Engine.Frame();
                    }
                    break;
                case "tap":
                    Tap(words.Length > 2 ? new Vector3(Number(words[1]), Number(words[2]), 0f) : centre, null);
                    break;
                case "click":
                    // Find runs inside the release frame, so the object is looked up only after
                    // the press frame has run.
                    Tap(centre, () => Find(words[1]).SendMessage(words[2]));
                    break;
                case "send":
                    Find(words[1]).SendMessage(words[2], words.Length > 3 ? words[3] : null);
                    break;
                case "escape":
                    // Engine.Frame resets keyReleased at its end, so the key counts for this one
                    // frame only.
                    Input.keyReleased = KeyCode.Escape;
                    Engine.Frame();
                    break;
                case "move":
                    Transform moved = Find(words[1]).transform;
                    moved.position = new Vector3(Number(words[2]), Number(words[3]), moved.position.z);
                    break;
                case "tilt":
                    Find(words[1]).transform.rotation = Quaternion.Euler(0f, 0f, Number(words[2]));
                    break;
                case "load":
                    SceneManager.LoadScene(words[1]);
                    break;
                case "show":
                    Show(Find(words[1]));
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            // Find's ArgumentException carries its own message; a missing word or an unreadable
            // number prints the usage hint with the line.
            Console.WriteLine(e is ArgumentException ? e.Message : "usage: see README.md (" + line + ")");
        }
    }

    static float Number(string text)
    {
        // Invariant culture, so "1.5" reads the same under any machine locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static GameObject Find(string name)
    {
        return GameObject.Find(name) ?? throw new ArgumentException("no object " + name);
    }

    /// <summary>
    /// Pressed for one frame and released the next; onRelease runs in the release frame before
    /// the scripts' Update, as a UI button's On Click does.
    /// </summary>
    static void Tap(Vector3 at, Action onRelease)
    {
        Input.mousePosition = at;
        Input.mouseHeld = true;
        Engine.Frame();
        // The first Frame cleared mouseHeld at its end, so the second frame sees a release with no
        // hold.
        Input.mouseReleased = true;
        Engine.Frame(onRelease);
    }

    static void Show(GameObject shown)
    {
        foreach (Transform part in shown.GetComponentsInChildren<Transform>(true))
        {
            GameObject go = part.gameObject;
            Quaternion rotation = part.rotation;
            string line = string.Format(CultureInfo.InvariantCulture, "{0} active={1} position={2} rotation={3:F0} scale={4}",
                go.name, go.activeSelf, part.position, 2 * Math.Atan2(rotation.z, rotation.w) * 180 / Math.PI, part.localScale.x);
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            Animation animation = go.GetComponent<Animation>();
            AudioSource audio = go.GetComponent<AudioSource>();
            Rigidbody2D body = go.GetComponent<Rigidbody2D>();
            if (text != null)
            {
                line += " text=\"" + text.text + "\"";
            }
            if (image != null)
            {
                line += " sprite=" + (image.sprite?.name ?? "none") + " fill=" + image.fillAmount.ToString(CultureInfo.InvariantCulture);
            }
            if (animation != null)
            {
                foreach (AnimationState state in animation)
                {
                    line += " " + state.name + "=" + state.speed.ToString(CultureInfo.InvariantCulture);
                }
                line += animation.isPlaying ? " playing" : " stopped";
            }
            if (audio != null)
            {
                line += " audio=" + (audio.isPlaying ? "playing" : "stopped");
            }
            if (body != null)
            {
                line += " kinematic=" + body.isKinematic;
            }
            Console.WriteLine(line);
        }
    }
}
