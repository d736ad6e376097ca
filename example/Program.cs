// The start: plays Unity's part for the game's scripts. It builds the scene (Scene.cs), runs the frame loop, feeds the pointer
// and button clicks read from standard input, one command a line, and prints what a screen would show after each command:
//   frames N          advance N frames (1/60 s each)
//   press X Y         press the pointer at a screen position (then one frame)
//   drag X Y          move the held pointer (then one frame)
//   release X Y       release the pointer (then one frame)
//   click NAME        click the shown button of that name (then one frame)
// PlayerPrefs are kept in the file that PLAYERPREFS_FILE names (default: playerprefs.txt here).
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using Melvero.Entities;
using Melvero.Application;
using Melvero.Application.Entities;

public static class Program
{
    public static void Main()
    {
        if (string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")))
            System.Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", "playerprefs.txt");

        Controller controller = Scene.Build();
        Engine.Frame();
        Console.WriteLine(Show(controller));

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                continue;
            Console.WriteLine("> " + line.Trim());
            Console.WriteLine(Run(words) ?? Show(controller));
        }
        PlayerPrefs.Save();
    }

    // runs one command; returns a message instead of the screen when it can't
    static string Run(string[] words)
    {
        float x = words.Length > 2 && float.TryParse(words[1], out x) ? x : 0, y = words.Length > 2 && float.TryParse(words[2], out y) ? y : 0;
        switch (words[0])
        {
            case "frames":
                int count = words.Length > 1 && int.TryParse(words[1], out count) ? count : 1;
                for (int i = 0; i < count; i++)
                    Engine.Frame();
                return null;
            case "press": Engine.Press(x, y); break;
            case "drag": Engine.Drag(x, y); break;
            case "release": Engine.Release(x, y); break;
            case "click":
                Button button = words.Length > 1 ? Shown<Button>().FirstOrDefault(b => b.name == words[1]) : null;
                if (button == null)
                    return "no button '" + (words.Length > 1 ? words[1] : "") + "' is shown";
                Engine.Click(button.gameObject);
                break;
            default:
                return "unknown command '" + words[0] + "' (frames N, press X Y, drag X Y, release X Y, click NAME)";
        }
        Engine.Frame();
        return null;
    }

    // what is on the screen now
    static string Show(Controller controller)
    {
        Counter counter = controller.counter;
        Vector3 ball = controller.character.transform.position;
        StringBuilder text = new StringBuilder();
        text.AppendFormat("state {0}{1} | score {2} | best {3} | currency {4} | streak {5} | ball {6}\n", controller.state,
            controller.IsPause() ? " (paused)" : "", counter.values.score.current, counter.values.score.best,
            counter.values.currency.current, controller.controllers.streak.GetIndex(),
            controller.character.states.create ? string.Format("({0:0.0}, {1:0.0}, {2:0.0})", ball.x, ball.y, ball.z) : "none");
        text.Append("  screens: " + string.Join(", ", Shown<Melvero.Application.Screens.Screen>().Select(s => s.name)) + "\n");
        text.Append("  buttons: " + string.Join(", ", Shown<Button>().Select(b => b.name)) + "\n");
        text.Append("  texts: " + string.Join(", ", Shown<Text>().Select(t => t.name + " \"" + t.text + "\"")));
        text.Append("\n  marks: " + string.Join(", ", new[] { controller.controllers.notifications.score, controller.controllers.notifications.mission,
            controller.screens.game.perfect }.Where(n => n.gameObject.activeInHierarchy).Select(n => n.name)));
        text.AppendFormat("\n  textures: ball {0}, plates {1}", TextureName(controller.character), string.Join(", ",
            controller.elements.plate.GetElements().Where(n => n.states.create).Select(TextureName).Distinct()));
        if (controller.character.states.create)
            text.Append("\n  plates ahead: " + Plates(controller, ball));
        foreach (string url in UnityEngine.Application.openedURLs)
            text.Append("\n  opened " + url);
        UnityEngine.Application.openedURLs.Clear();
        return text.ToString();
    }

    static string TextureName(Component node)
    {
        return node.GetComponent<Renderer>().material.mainTexture?.name ?? "none";
    }

    // the first two plate groups whose collider reaches past the ball: where it can come down next, and the coins on each
    static string Plates(Controller controller, Vector3 ball)
    {
        var coins = controller.elements.coin.GetElements().Where(n => n.states.create)
            .Select(n => n.transform.parent.GetComponent<Plate>()).ToList();
        return string.Join(", ", controller.elements.plate.GetElements().Cast<Plate>()
            .Where(p => p.states.create && p.collider1.enabled && p.collider1.bounds.max.z > ball.z).OrderBy(p => p.transform.position.z).Take(2)
            .Select(p => string.Format("({0:0.0}, {1:0.0}, {2:0.0}) coins {3}", p.transform.position.x, p.transform.position.y,
                p.transform.position.z, coins.Count(plate => plate != null && plate.GetIndex() == p.GetIndex()))));
    }

    static System.Collections.Generic.IEnumerable<T> Shown<T>() where T : Component
    {
        return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>());
    }
}
