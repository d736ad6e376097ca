/*
 * Plays a built game through Play and checks the course: plates, trampolines, coins and
 * decorations drawn from the Elements pools appear ahead of the ball as it moves, far-behind ones
 * go only once the game runs, every pool answers Clear, Pause and Resume, the environment's
 * colours spread to camera, fog and elements, and a restart brings back a fresh course. Each test
 * starts its own Controller, and the helpers below look only at the nodes Play.Active returns for
 * a pool.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Melvero;
using Melvero.Application;
using Melvero.Application.Entities;
using Xunit;

public class CourseTests
{
    /// <summary>
    /// Greatest world z among the pool's active nodes of type T; an empty pool gives -1 through
    /// DefaultIfEmpty, where Max would otherwise throw on an empty sequence.
    /// </summary>
    static float Farthest<T>(Pool pool) where T : Node => Play.Active<T>(pool).Select(n => n.transform.position.z).DefaultIfEmpty(-1).Max();

    /// <summary>
    /// The course's front is the farther of the last plate and the last trampoline, so a trampoline
    /// stretch beyond the plates still counts.
    /// </summary>
    static float Course(Controller c) => System.Math.Max(Farthest<Plate>(c.elements.plate), Farthest<Trampoline>(c.elements.trampoline));

    /// <summary>
    /// Flattens the four decoration pools into one list in pool order, so index 0 comes from
    /// decoration1 whenever it has an active decoration.
    /// </summary>
    static List<Decoration> Decorations(Controller c)
    {
        Elements e = c.elements;
        return new[] { e.decoration1, e.decoration2, e.decoration3, e.decoration4 }.SelectMany(Play.Active<Decoration>).ToList();
    }

    /// <summary>
    /// Compares red, green and blue to two decimal places and ignores alpha, so float rounding from
    /// tweening does not fail a match; alpha is checked on its own where it matters.
    /// </summary>
    static void Same(Color expected, Color actual)
    {
        Assert.Equal(expected.r, actual.r, 2);
        Assert.Equal(expected.g, actual.g, 2);
        Assert.Equal(expected.b, actual.b, 2);
    }

    [Fact]
    public void CourseIsGeneratedAheadOfTheCameraAsItMoves()
    {
        Controller c = Play.Start(2);
        // Index 1 picks the first plates: three of them, the first at world (0, -40, 10), and the
        // third carries both a springboard and a boost.
        List<Plate> first = Play.Active<Plate>(c.elements.plate).Where(p => p.GetIndex() == 1).ToList();
        Assert.Equal(3, first.Count);
        Assert.Equal(new Vector3(0, -40, 10), first[0].transform.position);
        Assert.True(first[2].springboard.states.create);
        Assert.True(first[2].boost.states.create);
        // Right after the start the course already reaches between 281 and 385 in z.
        Assert.InRange(Course(c), 281, 385);

        // Moving the ball's content 2000 forward and letting one frame pass must push the front by
        // the same 2000, from 281..385 to 2281..2385, so generation catches up within a single
        // frame.
        c.character.content.transform.localPosition = new Vector3(0, 0, 2000);
        Play.Frames(1);
        Assert.InRange(Course(c), 2281, 2385);
        // Past z 1000 the new stretch must hold every kind of element: a trampoline, a coin row of
        // more than one coin sharing a parent that lies past 1000, decorations, and more than one
        // plate with a springboard and with a boost.
        Assert.True(Farthest<Trampoline>(c.elements.trampoline) > 1000);
        Assert.Contains(Play.Active<Coin>(c.elements.coin).GroupBy(n => n.transform.parent), row => row.Count() > 1 && row.Key.position.z > 1000);
        Assert.Contains(Decorations(c), d => d.transform.position.z > 1000);
        List<Plate> plates = Play.Active<Plate>(c.elements.plate);
        Assert.True(plates.Count(p => p.springboard.states.create && p.transform.position.z > 1000) > 1);
        Assert.True(plates.Count(p => p.boost.states.create && p.transform.position.z > 1000) > 1);
    }

    [Fact]
    public void ElementsFarBehindTheBallAreRemovedOnlyInTheGame()
    {
        Controller c = Play.Start();
        Play.Frames(1);
        List<Decoration> decorations = Decorations(c);
        // One frame after the start some decorations lie more than 100 behind z 0 and are still
        // there before the game begins.
        List<Decoration> behind = decorations.Where(d => d.transform.position.z < -100).ToList();
        Assert.NotEmpty(behind);
        // Once the game runs, those far-behind decorations and their element nodes are all
        // destroyed.
        Play.Game(c);
        Assert.All(behind, d => Assert.False(d.states.create || d.element.states.create));
        // Removal takes only the far ones: some decoration between -100 and 0 stays created.
        Assert.Contains(decorations, d => d.states.create && d.transform.position.z < 0);
    }

    [Fact]
    public void ElementsClearPauseAndResumeReachEveryPool()
    {
        Controller c = Play.Start();
        Elements e = c.elements;
        // All twelve Elements pools are listed and each gets one fresh node, so no pool can pass
        // the All checks below by being empty.
        Pool[] pools = { e.decoration1, e.decoration2, e.decoration3, e.decoration4, e.plate, e.boost, e.coin, e.trampoline,
            e.characterDecoration1, e.characterDecoration2, e.characterDecoration3, e.wheelParticle };
        foreach (Pool pool in pools)
            pool.Create();
        e.Pause();
        // Pause must reach every active node of every pool, seen in pause.state; Resume clears it,
        // and Clear leaves no active node anywhere.
        Assert.All(pools, pool => Assert.All(Play.Active<Node>(pool), n => Assert.True(n.pause.state)));
        e.Resume();
        Assert.All(pools, pool => Assert.All(Play.Active<Node>(pool), n => Assert.False(n.pause.state)));
        e.Clear();
        Assert.All(pools, pool => Assert.Empty(Play.Active<Node>(pool)));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void EnvironmentColoursReachTheSchemeAndTheElementsTakeThem(bool animated)
    {
        Controller c = Play.Start();
        // With false the colours are set at once; with true they change over time, and 5.1 seconds
        // are waited before the frame that spreads them.
        c.environment.UpdateColor(animated);
        Play.Seconds(animated ? 5.1f : 0);
        Play.Frames(1);
        Color background = c.environment.GetBackgroundColor(), elements = c.environment.GetColor();
        // Only the instant path has fixed values to check: grey 0.4 for the background and (1,
        // 0.923, 0.23) for elements; the animated path checks only that the same pair reaches
        // every target.
        if (!animated)
        {
            Same(new Color(0.4f, 0.4f, 0.4f), background);
            Same(new Color(1, 0.923f, 0.23f), elements);
        }
        // Background goes to the main camera, the fog and a decoration's element node; element
        // colour goes to the control node, kept at alpha 0, and to the first plate.
        Same(background, c.cameras.main.GetColor());
        Same(background, RenderSettings.fogColor);
        Same(elements, c.control.GetColor());
        Assert.Equal(0, c.control.GetColor().a);
        Same(elements, Play.Active<Plate>(c.elements.plate)[0].GetColor());
        Same(background, Decorations(c)[0].element.GetColor());
    }

    [Fact]
    public void RestartPlaysAgainOnACleanCourse()
    {
        Controller c = Play.Game();
        c.counter.OnScore(150);
        Play.Finish(c);
        // A score of 150 before finishing must be gone after restart: score 0, the ball back
        // before z 1, three first plates again, pause shown and the Finish screen hidden.
        Play.Click("restart");
        Play.Until(c, Controller.State.GAME, 2);
        Play.Frames(1);
        Assert.Equal(0, c.counter.values.score.current);
        Assert.True(c.character.transform.position.z < 1);
        Assert.Equal(3, Play.Active<Plate>(c.elements.plate).Count(p => p.GetIndex() == 1));
        Assert.True(Play.Shows("pause"));
        Assert.False(Play.Shows("Finish"));
    }
}
