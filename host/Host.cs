// The console player: plays the Unity player's part for the scripts in src/. It loads the scenes,
// runs their frames in step with the wall clock, prints the labels that can be seen and passes
// the typed button names on as taps.
using System;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

public static class Host
{
    public const float Step = 0.02f;

    public static void Main()
    {
        Start();
        Console.WriteLine(Screen());
        Stopwatch wall = Stopwatch.StartNew();
        double played = 0;
        for (string line; (line = Console.ReadLine()) != null;)
        {
            for (; played < wall.Elapsed.TotalSeconds; played += Step)
            {
                Player.Frame(Step);
            }
            line = line.Trim();
            if (line == "background")
            {
                Background();
            }
            else if (line != "" && !Tap(line))
            {
                Console.WriteLine("No button " + line + " on the screen.");
            }
            Console.WriteLine(Screen());
        }
    }

    /// <summary>Registers the scene loader and loads the menu.</summary>
    public static void Start()
    {
        Player.Loader = Scenes.Build;
        Application.LoadLevel("Menu");
        Player.Frame(Step);
    }

    /// <summary>Taps the named button if it can be seen, then runs a frame.</summary>
    public static bool Tap(string name)
    {
        UIButton button = Player.Scene.Where(o => o.name == name && Seen(o)).Select(o => o.GetComponent<UIButton>()).FirstOrDefault(b => b != null);
        if (button == null)
        {
            return false;
        }
        UIButton.current = button;
        button.onClick();
        Player.Frame(Step);
        return true;
    }

    /// <summary>As when the user leaves the app and comes back.</summary>
    public static void Background()
    {
        foreach (bool paused in new[] { true, false })
        {
            foreach (GameObject obj in Player.Scene.ToList())
            {
                obj.SendMessage("OnApplicationPause", paused);
            }
        }
    }

    /// <summary>The labels that can be seen, a row a line, left to right; an empty one as _.</summary>
    public static string Screen() => string.Join(Environment.NewLine,
        from obj in Player.Scene
        let label = obj.GetComponent<UILabel>()
        where label != null && Seen(obj)
        let place = Place(obj.transform)
        group (place.x, text: label.text == "" ? "_" : label.text) by place.y into row
        orderby row.Key descending
        select string.Join("  ", row.OrderBy(l => l.x).Select(l => l.text)));

    static Vector3 Place(Transform transform)
    {
        Vector3 place = new Vector3();
        for (; transform != null; transform = transform.parent)
        {
            place.x += transform.localPosition.x;
            place.y += transform.localPosition.y;
        }
        return place;
    }

    /// <summary>Active, not scaled to 0 and inside the screen, centred on 0.</summary>
    static bool Seen(GameObject obj)
    {
        Vector3 place = Place(obj.transform);
        for (Transform t = obj.transform; t != null; t = t.parent)
        {
            if (t.localScale.x == 0 || t.localScale.y == 0)
            {
                return false;
            }
        }
        return obj.activeInHierarchy && Math.Abs(place.x) <= UnityEngine.Screen.width / 2 && Math.Abs(place.y) <= UnityEngine.Screen.height / 2;
    }
}
