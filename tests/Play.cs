/*
 * Drives the one static Engine frame by frame as a player would, so the assembly attribute turns
 * off parallel tests. Start and Build give each test a fresh scene with seeded randomness and
 * fixed platform flags. Time is counted at 60 frames a second. Each pointer call sends one event
 * at height 500 and then runs one frame. Lookups by name only see components on objects active in
 * the hierarchy, so hidden screens and buttons count as absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Melvero;
using Melvero.Entities;
using Melvero.Platform;
using Melvero.Application;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the scene as a player would: frames, the pointer and clicks on shown buttons.
public static class Play
{
    public static Controller Start(int seed = 1)
    {
        // Deleting every saved preference makes the test begin as a first launch.
        PlayerPrefs.DeleteAll();
        return Build(seed);
    }

    // a new start that keeps what was saved
    public static Controller Build(int seed = 1)
    {
        Engine.Reset();
        // Reseeding Random with the same seed repeats the same random sequence in every run.
        UnityEngine.Random.InitState(seed);
        // Static flags are set back here because an earlier test may have changed them.
        Internet.status = Internet.Type.WIFI;
        Ad.rewarded = false;
        Media.shared = false;
        Controller controller = Scene.Build();
        // One frame lets the built scene run once, so the controller is in MENU when the caller
        // gets it.
        Engine.Frame();
        return controller;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame();
    }

    /// <summary>
    /// Rounds up, so Seconds(0.5f) runs 30 frames and Seconds(1) runs 60.
    /// </summary>
    public static void Seconds(float seconds) => Frames((int)System.Math.Ceiling(seconds * 60));

    public static void Until(Func<bool> condition, float seconds = 30)
    {
        // Stops as soon as the condition holds, after at most seconds * 60 frames (180 for 3 s).
        // The condition is checked once more by the assert.
        for (int i = 0; i < seconds * 60 && !condition(); i++)
            Engine.Frame();
        Assert.True(condition(), "not reached in " + seconds + " s");
    }

    public static void Until(Controller controller, Controller.State state, float seconds = 30)
    {
        // Same bounded wait as above, but on the controller state, so a failure reports the
        // expected and actual state.
        for (int i = 0; i < seconds * 60 && controller.state != state; i++)
            Engine.Frame();
        Assert.Equal(state, controller.state);
    }

    // menu -> prepare -> game, as the first press and release do
    public static Controller Game(int seed = 1) => Game(Start(seed));

    public static Controller Game(Controller controller)
    {
        Press(500);
        Release(500);
        Assert.Equal(Controller.State.GAME, controller.state);
        return controller;
    }

    public static void Press(float x)
    {
        // Each pointer event gets a frame of its own, so the controller sees press, drag and
        // release separately.
        Engine.Press(x, 500);
        Engine.Frame();
    }

    public static void Drag(float x)
    {
        Engine.Drag(x, 500);
        Engine.Frame();
    }

    public static void Release(float x)
    {
        Engine.Release(x, 500);
        Engine.Frame();
    }

    // steers the ball off the course: it falls and the game is lost
    public static void SteerOff()
    {
        Press(500);
        // Drags 1500 to the right of the press. In RunTests a 100 offset already lands off centre.
        Drag(2000);
        Release(2000);
    }

    public static Controller Finish(int seed = 1) => Finish(Start(seed));

    public static Controller Finish(Controller controller)
    {
        // Only a controller still in MENU is started first. One already in GAME is steered off at
        // once.
        if (controller.state == Controller.State.MENU)
            Game(controller);
        SteerOff();
        Until(controller, Controller.State.FINISH);
        Seconds(1);
        return controller;
    }

    public static IEnumerable<T> Shown<T>() where T : Component
    {
        // Returns every component of type T on each active object, so an object can give more than
        // one match.
        return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>());
    }

    public static bool Shows(string name) => Shown<Component>().Any(c => c.name == name);

    /// <summary>
    /// First throws if no shown Text has this name.
    /// </summary>
    public static string Text(string name) => Shown<Text>().First(t => t.name == name).text;

    public static void Click(string name)
    {
        Button button = Shown<Button>().FirstOrDefault(b => b.name == name);
        // Checked before the click, so a missing button fails with its name rather than a null
        // reference.
        Assert.True(button != null, "no button '" + name + "' is shown");
        Engine.Click(button.gameObject);
        Engine.Frame();
    }

    public static List<T> Active<T>(Pool pool) where T : Node
    {
        // Only elements whose create state is set count as in play. Cast throws if any of them is
        // not a T.
        return pool.GetElements().Where(n => n.states.create).Cast<T>().ToList();
    }
}
