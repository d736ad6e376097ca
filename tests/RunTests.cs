/*
 * Plays whole games through the Play helpers and checks score, landing streak, ball velocity and
 * missions. Some tests write mission.index to Storage before Game, so the run starts on that
 * mission. They then treat mission progress 1 as the moment its course element was used. Others
 * create a trampoline from its pool, or move the character, to set up a case directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Melvero;
using Melvero.Application;
using Melvero.Application.Entities;
using Xunit;

public class RunTests
{
    static int Score(Controller c) => c.counter.values.score.current;

    static int Streak(Controller c) => c.controllers.streak.GetIndex();

    /// <summary>
    /// Velocity is read from the Rigidbody on the character.
    /// </summary>
    static Vector3 Velocity(Controller c) => c.character.GetComponent<Rigidbody>().velocity;

    [Fact]
    public void PressAndReleaseStartTheGameAndTheUnsteeredBallLandsPerfectly()
    {
        Controller c = Play.Start();
        Assert.Equal(Controller.State.MENU, c.state);
        Assert.True(Play.Shows("Menu"));
        Play.Press(500);
        Assert.Equal(Controller.State.PREPARE, c.state);
        Assert.True(Play.Shows("Prepare"));
        Play.Release(500);
        Assert.Equal(Controller.State.GAME, c.state);
        Assert.True(Play.Shows("pause"));
        Play.Until(() => Streak(c) > 0, 3);
        Assert.Equal(1, Streak(c));
        // The first centred landing has streak 1 and scores 100 · 1² = 100.
        Assert.Equal(100, Score(c));
        Assert.True(Play.Shows("Perfect!"));
        // One more frame lets the score text catch up with the counter.
        Play.Frames(1);
        Assert.Equal("100", Play.Text("score"));
    }

    /// <summary>
    /// After two UpdateIndex calls the streak is 2. A centred landing makes it 3 and scores 100 ·
    /// 3² = 900. Steering 100 to the right ends the streak at 0 and scores nothing.
    /// </summary>
    [Theory]
    [InlineData(0, 3, 900)]
    [InlineData(100, 0, 0)]
    public void LandingInTheCentreScoresTheStreakSquaredAndOffCentreEndsTheStreak(float steer, int streak, int score)
    {
        Controller c = Play.Game();
        c.controllers.streak.UpdateIndex();
        c.controllers.streak.UpdateIndex();
        Play.Press(500);
        Play.Drag(500 + steer);
        Play.Release(500 + steer);
        // Waits for the next landing, which is when the streak leaves 2.
        Play.Until(() => Streak(c) != 2, 3);
        Assert.Equal(streak, Streak(c));
        Assert.Equal(score, Score(c));
        Assert.Equal(streak > 0, Play.Shows("Perfect!"));
    }

    [Fact]
    public void SpringboardLaunchesTheBallCountsAJumpAndScoresTheFlightTime()
    {
        Controller c = Play.Start();
        Storage.SetInt("mission.index", 1);
        Play.Game(c);
        Play.Until(() => c.controllers.mission.GetCurrentMission().progress == 1, 5);
        float start = Time.time;
        // A vertical speed above 50 at the moment the mission counts shows the ball was launched.
        Assert.True(Velocity(c).y > 50);
        Play.Until(() => Score(c) != 100, 10);
        // Takes away the first landing's 100 and the landing bonus 100 · streak². A score of 1480
        // with streak 2 leaves 1480 − 100 − 400 = 980 flight points.
        int flight = Score(c) - 100 - 100 * Streak(c) * Streak(c);
        // Flight points should be 100 per second in the air, give or take 3.
        Assert.InRange(flight, 100 * (Time.time - start) - 3, 100 * (Time.time - start) + 3);
        Assert.True(flight > 100);
    }

    [Fact]
    public void BoostSpeedsTheBallUpAndCountsForTheBoostMission()
    {
        Controller c = Play.Start();
        Storage.SetInt("mission.index", 2);
        Play.Game(c);
        Play.Until(() => c.controllers.mission.GetCurrentMission().progress == 1, 5);
        Plate first = Play.Active<Plate>(c.elements.plate).First(p => p.GetIndex() == 1);
        // The ball's forward speed is the first plate's speed plus 20, compared to 2 decimal
        // places.
        Assert.Equal(first.GetSpeed() + 20, Velocity(c).z, 2);
        Assert.NotNull(c.cameras.main.GetTween("animation.boost"));
    }

    [Fact]
    public void TrampolineThrowsTheBallUpAndForward()
    {
        Controller c = Play.Game();
        Trampoline trampoline = (Trampoline)c.elements.trampoline.Create();
        trampoline.SetPosition(0, -20, 12);
        trampoline.SetScale(1.5, 1, 1.5);
        Play.Until(() => Velocity(c).y > 0, 2);
        // Staying above -21 shows the ball bounced off the trampoline placed at -20.
        Assert.True(c.character.transform.position.y > -21);
        Assert.InRange(Velocity(c).z, 60, 100);
        float top = float.MinValue;
        // Records the height and then runs a frame, 30 times over, keeping the highest point. It
        // must pass -16, at least 4 above the trampoline.
        for (int i = 0; i < 30; i++, Play.Frames(1))
            top = System.Math.Max(top, c.character.transform.position.y);
        Assert.True(top > -16);
    }

    [Fact]
    public void CoinOnALaterPieceIsPickedUpByTheBallRollingAlongItsGroup()
    {
        Controller c = Play.Start();
        c.character.content.transform.localPosition = new Vector3(0, 0, 2000);
        Play.Frames(1);
        // a coin alone on a piece after the first: the ball rolls on the first piece's collider, above the pieces stepping down
        List<Coin> coins = Play.Active<Coin>(c.elements.coin);
        // Picks the nearest coin beyond z 2100 that sits alone on a plate whose collider1 is off.
        Coin coin = coins.Where(n => n.transform.position.z > 2100).OrderBy(n => n.transform.position.z)
            .First(n => !n.transform.parent.GetComponent<Plate>().collider1.enabled && coins.Count(o => o.transform.parent == n.transform.parent) == 1);
        int index = coin.transform.parent.GetComponent<Plate>().GetIndex();
        // The ball is placed 1 above and 1 ahead of the plate with the same index whose collider1
        // is on.
        Plate first = Play.Active<Plate>(c.elements.plate).First(p => p.GetIndex() == index && p.collider1.enabled);
        Play.Game(c);
        c.character.transform.position = first.transform.position + new Vector3(0, 1, 1);
        // Stops once the coin is taken or the ball is 2 past it, so a miss fails on the asserts
        // below and not on a timeout.
        Play.Until(() => !coin.states.create || c.character.transform.position.z > coin.transform.position.z + 2, 3);
        Assert.False(coin.states.create);
        Assert.Equal(1, c.counter.values.currency.current);
        // The picked coin is already saved under counter.currency.
        Assert.Equal(1, Storage.GetInt("counter.currency"));
        Assert.Equal(1, c.controllers.mission.GetCurrentMission().progress);
    }

    [Fact]
    public void FallingOffTheCourseLosesTheGame()
    {
        Controller c = Play.Game();
        Play.SteerOff();
        Play.Until(c, Controller.State.LOSE, 5);
        Assert.False(Play.Shows("pause"));
        // FINISH follows LOSE within 2 seconds, and the finish score stays 0.
        Play.Until(c, Controller.State.FINISH, 2);
        Assert.Equal("0", Play.Text("finish.score"));
        Assert.True(Play.Shows("restart"));
        Play.Seconds(1);
        // A second after the finish, the character is no longer in play.
        Assert.False(c.character.states.create);
    }

    [Fact]
    public void FallingFarBelowATrampolineLosesAtOnce()
    {
        Controller c = Play.Game();
        Play.SteerOff();
        Play.Until(() => c.character.transform.position.y < -50, 3);
        // A trampoline 40 units above a ball that has fallen below -50 makes the game lost on the
        // next frame.
        c.elements.trampoline.Create().SetPosition(0, -10, c.character.transform.position.z);
        Play.Frames(1);
        Assert.Equal(Controller.State.LOSE, c.state);
    }

    [Fact]
    public void PauseFreezesTheGameAndResumeGoesOn()
    {
        Controller c = Play.Game();
        Play.Seconds(0.5f);
        Play.Click("pause");
        Assert.True(c.IsPause());
        Assert.False(Play.Shows("pause"));
        Vector3 at = c.character.transform.position;
        Play.Seconds(1);
        // The position must not change over the 60 paused frames.
        Assert.Equal(at, c.character.transform.position);
        Assert.All(Play.Active<Plate>(c.elements.plate), p => Assert.True(p.pause.state));
        Play.Click("resume");
        Assert.False(c.IsPause());
        Assert.True(Play.Shows("pause"));
        Assert.False(Play.Shows("resume"));
        Play.Seconds(0.5f);
        Assert.NotEqual(at, c.character.transform.position);
        Assert.All(Play.Active<Plate>(c.elements.plate), p => Assert.False(p.pause.state));
    }

    [Fact]
    public void BestScoreIsNotifiedOnceAGameAndKeptForTheNextStart()
    {
        Controller c = Play.Game();
        Play.Until(() => Score(c) > 0, 3);
        Assert.True(Play.Shows("New best"));
        // The notice is gone after 2.1 seconds. Later scores above 100 in the same game don't show
        // it again.
        Play.Seconds(2.1f);
        Assert.False(Play.Shows("New best"));
        Play.Until(() => Score(c) > 100, 8);
        Assert.False(Play.Shows("New best"));
        int best = Score(c);
        Assert.Equal(best, c.counter.values.score.best);

        // Build keeps saved data, so the best score carries over. A first landing of 100 is not
        // above it, so no notice shows.
        Controller next = Play.Game(Play.Build());
        Assert.Equal(best, next.counter.values.score.best);
        Play.Until(() => Score(next) > 0, 3);
        Assert.False(Play.Shows("New best"));
    }
}
