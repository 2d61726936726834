// The player: does the engine's part for the game in src/ on the stand-in in stubs/UnityEngine. It builds
// the scenes, runs frames and feeds input from commands typed one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    /// <summary>`debug` as an argument turns on the placement mode.</summary>
    public static void Main(string[] args)
    {
        Scenes.debug = args.Contains("debug");
        Scenes.Register();
        Run("load \"Main Menu\"");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>One command; quoted words may hold spaces.</summary>
    public static void Run(string line)
    {
        // Each match is either a quoted run, kept without its quotes, or a run of non-spaces. So
        // `call "Main Camera" ChangeSl 1` gives call, Main Camera, ChangeSl and 1, and a quote
        // with no closing partner stays inside its word.
        var words = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        if (words.Length == 0)
            return;
        // Any failure, such as a missing word or a number that does not parse, only prints an
        // error line, and the input loop goes on.
        try
        {
            Do(words);
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e.Message);
        }
    }

    static void Do(string[] w)
    {
        switch (w[0])
        {
            case "load":
                // LoadScene only records the scene. The frame below first runs the old scene's
                // Update and coroutines, then swaps the objects, builds the new scene and calls
                // its Start methods, with no Update yet.
                SceneManager.LoadScene(w[1]);
                Engine.Frame();
                break;
            case "frames":
                Frames(int.Parse(w[1]));
                break;
            case "call":
                // The fourth word goes through as a float when it parses in the invariant culture,
                // otherwise as the string. SendMessage converts it to the parameter's type, so "1"
                // reaches an int parameter as 1 and a quoted scene name reaches a string parameter
                // unchanged.
                if (w.Length > 3)
                    Find(w[1]).SendMessage(w[2], float.TryParse(w[3], NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? number : w[3]);
                else
                    Find(w[1]).SendMessage(w[2]);
                break;
            case "click":
                // Mouse1 is down only during the synchronous OnMouseDown call, and no frame runs
                // in between, so a right click can be read only inside that handler.
                if (w.Length > 2 && w[2] == "right")
                    Input.keysDown.Add(KeyCode.Mouse1);
                Find(w[1]).SendMessage("OnMouseDown");
                Input.keysDown.Remove(KeyCode.Mouse1);
                break;
            case "drag":
                Drag(Find(w[1]), new Vector2(Number(w[2]), Number(w[3])), new Vector2(Number(w[4]), Number(w[5])));
                break;
            case "release":
                // The mouse position stays after this command, while button 0 counts as up for
                // this one frame only, since Frame clears mouseButtonsUp at its end.
                Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]));
                Input.mouseButtonsUp.Add(0);
                Engine.Frame();
                break;
            case "key":
                var key = Enum.Parse<KeyCode>(w[1]);
                // Frame clears keysDown, so the key is down only in the first frame but held in
                // all of them. "key RightArrow 5" gives one down frame and five held frames, then
                // the key is released with no further frame.
                Input.keysDown.Add(key);
                Input.keysHeld.Add(key);
                Frames(w.Length > 2 ? int.Parse(w[2]) : 1);
                Input.keysHeld.Remove(key);
                break;
            case "platform":
                Application.platform = Enum.Parse<RuntimePlatform>(w[1]);
                break;
            case "show":
                // Lists every object of the name, where Find stops at the first.
                Show(Engine.objects.Where(o => o.name == w[1]).ToArray());
                break;
            case "find":
                Show(Engine.objects.Where(o => o.tag == w[1]).ToArray());
                break;
            case "pref":
                Console.WriteLine(PlayerPrefs.GetInt(w[1], 0));
                break;
            default:
                throw new Exception("unknown command " + w[0]);
        }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame();
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// A missing object throws before anything is sent, so the command prints "error: no object"
    /// with the name.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new Exception("no object " + name);

    /// <summary>Begin and a drag at from, ten drags on the way to to with a frame after each, then the end.</summary>
    static void Drag(GameObject dragged, Vector2 from, Vector2 to)
    {
        // Only the drag handler is required, and a missing begin or end handler is skipped. The
        // first OnDrag at from gets no frame of its own. From (220, 360) to (1000, 500), step 1 is
        // at (298, 374) and step 10 at the end point.
        var drag = dragged.GetComponent<IDragHandler>() ?? throw new Exception(dragged.name + " can't be dragged");
        dragged.GetComponent<IBeginDragHandler>()?.OnBeginDrag(new PointerEventData { position = from });
        drag.OnDrag(new PointerEventData { position = from });
        for (int i = 1; i <= 10; i++)
        {
            drag.OnDrag(new PointerEventData { position = Vector2.Lerp(from, to, i / 10f) });
            Engine.Frame();
        }
        // No frame follows the end event, so its effects show only in the next command's frames.
        dragged.GetComponent<IEndDragHandler>()?.OnEndDrag(new PointerEventData { position = to });
    }

    static void Show(GameObject[] found)
    {
        foreach (var o in found)
        {
            var t = o.transform;
            var sprite = o.GetComponent<Image>()?.sprite;
            // A null or destroyed sprite converts to false, which leaves the sprite part out.
            Console.WriteLine($"{o.name} tag={o.tag} position={t.position} local={t.localPosition} scale={t.localScale}" + (sprite ? " sprite=" + sprite.name : ""));
        }
        if (found.Length == 0)
            Console.WriteLine("none");
    }
}
