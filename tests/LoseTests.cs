/*
 * Plays games until the ball is steered off the course and checks where losing leads: revive when
 * online with a score of at least 200, and otherwise, as each row sets a single counter or saved
 * value, promotion, capture, mission reward or finish; then it follows the revive, promotion,
 * capture and mission flows. Internet.status, Ad.rewarded and saved values are set before or
 * during a game to pick the path, and Play.Until waits, up to a time limit, for a state or a shown
 * element.
 */
using UnityEngine;
using Melvero;
using Melvero.Platform;
using Melvero.Application;
using Melvero.Application.Misc;
using Xunit;

public class LoseTests
{
    static int Currency(Controller c) => c.counter.values.currency.current;

    [Theory]
    [InlineData(Internet.Type.WIFI, 200, 0, 0, 0, Controller.State.REVIVE, "revive")]
    [InlineData(Internet.Type.NONE, 300, 0, 0, 0, Controller.State.FINISH, "restart")]
    [InlineData(Internet.Type.WIFI, 0, 4, 0, 0, Controller.State.PROMOTION, "promotion.open")]
    [InlineData(Internet.Type.NONE, 0, 4, 0, 0, Controller.State.PROMOTION, "promotion.open")]
    [InlineData(Internet.Type.WIFI, 0, 0, 3, 0, Controller.State.CAPTURE, "Screenshot")]
    [InlineData(Internet.Type.NONE, 0, 0, 3, 0, Controller.State.CAPTURE, "Screenshot")]
    [InlineData(Internet.Type.WIFI, 0, 0, 0, 5, Controller.State.LOSE, "mission.close")]
    [InlineData(Internet.Type.NONE, 0, 0, 0, 5, Controller.State.LOSE, "mission.close")]
    [InlineData(Internet.Type.WIFI, 199, 0, 0, 0, Controller.State.FINISH, "restart")]
    public void LosingLeadsToReviveWhenOnlineThenPromotionCaptureMissionRewardOrFinish(
        Internet.Type network, int score, int promotion, int share, int mission, Controller.State state, string shown)
    {
        Controller c = Play.Start();
        // Saved mission progress 5, promotion counter 4 and share counter 3 each put their screen
        // after the loss; zeros leave none of them.
        Storage.SetInt("mission.progress", mission);
        c.screens.promotion.counterElapsed = promotion;
        c.screens.finish.counterShareButtonElapsed = share;
        Play.Game(c);
        Internet.status = network;
        c.counter.OnScore(score);
        Play.SteerOff();
        // Waits up to 6 seconds for the row's element, then checks the state it shows in; 200 is
        // the lowest score that offers revive online, as the 199 row goes to finish.
        Play.Until(() => Play.Shows(shown), 6);
        Assert.Equal(state, c.state);
    }

    [Theory]
    [InlineData("revive", true, Controller.State.GAME)]
    [InlineData("revive", false, Controller.State.REVIVE)]
    [InlineData("skip", true, Controller.State.FINISH)]
    public void RevivePlaysOnWithTheScoreKeptOnlyAfterAWatchedAd(string button, bool watched, Controller.State state)
    {
        Controller c = Play.Game();
        c.counter.OnScore(200);
        // lost in the flight off the first springboard, after a perfect landing
        Play.Until(() => c.character.GetComponent<Rigidbody>().velocity.y > 50, 5);
        Play.SteerOff();
        // Waits up to 15 seconds for REVIVE, then 1.5 more before the tap.
        Play.Until(c, Controller.State.REVIVE, 15);
        Play.Seconds(1.5f);
        Ad.rewarded = watched;
        Play.Click(button);
        Play.Seconds(0.5f);
        Assert.Equal(state, c.state);
        // Score is 300 in every row: the 200 set plus 100 from the landing before the fall, kept
        // whether revive is watched, refused or skipped.
        Assert.Equal(300, c.counter.values.score.current);
        if (state != Controller.State.GAME)
            return;
        // After a revive the next landing adds 100 * 2 * 2, so 300 becomes 700.
        Play.Until(() => c.counter.values.score.current > 300, 3);
        // the streak goes on, and the flight before the fall scores nothing
        Assert.Equal(300 + 100 * 2 * 2, c.counter.values.score.current);
        Play.SteerOff();
        // A second fall leads to FINISH with no revive offered.
        Play.Until(() => c.state != Controller.State.GAME && c.state != Controller.State.LOSE, 8);
        Assert.Equal(Controller.State.FINISH, c.state);
    }

    [Fact]
    public void PromotionOpensTheOtherGameForARewardAndClosesToTheMenu()
    {
        Controller c = Play.Start();
        c.screens.promotion.counterElapsed = 4;
        Play.Game(c);
        Play.SteerOff();
        Play.Until(c, Controller.State.PROMOTION, 6);
        Play.Click("promotion.open");
        // a second tap opens and rewards nothing more
        Play.Click("promotion.open");
        // Only the promotion's url is opened and 100 is paid once, shown as +100.
        Assert.Equal(new[] { c.screens.promotion.url }, UnityEngine.Application.openedURLs);
        Assert.Equal(100, Currency(c));
        Assert.Equal("+100", Play.Text("reward.amount"));
        Play.Click("reward.close");
        Assert.False(Play.Shows("reward.close"));
        // Closing the promotion leads to the menu, not to finish.
        Play.Click("promotion.close");
        Assert.Equal(Controller.State.MENU, c.state);
        Assert.True(Play.Shows("Menu"));
    }

    [Fact]
    public void CaptureShowsTheScreenshotOnlyOnItsOwnScreen()
    {
        Controller c = Play.Start();
        c.screens.finish.counterShareButtonElapsed = 3;
        Play.Game(c);
        Play.SteerOff();
        // The screenshot shows on the capture screen and is gone once the state reaches FINISH
        // within 3 more seconds.
        Play.Until(() => Play.Shows("Screenshot"), 6);
        Play.Until(c, Controller.State.FINISH, 3);
        Assert.False(Play.Shows("Screenshot"));
    }

    [Fact]
    public void CompletedMissionIsNotifiedAndRewardedAfterTheGameThenTheNextBegins()
    {
        Controller c = Play.Start();
        Storage.SetInt("mission.progress", 4);
        Play.Game(c);
        Play.SteerOff();
        // A coin created at the ball's position is collected in the next frame, completing the
        // mission saved at progress 4.
        Node coin = c.elements.coin.Create();
        coin.transform.position = c.character.transform.position;
        Play.Frames(1);
        Assert.True(Play.Shows("Mission complete"));
        Assert.Equal(Mission.State.COMPLETE, c.controllers.mission.GetCurrentMission().state);
        Play.Until(() => Play.Shows("mission.close"), 6);
        // 51 is the mission reward of 50, shown as +50, plus 1 from the collected coin.
        Assert.Equal(51, Currency(c));
        Assert.Equal("+50", Play.Text("mission.reward"));
        Mission next = c.controllers.mission.GetCurrentMission();
        // The next mission, a jump mission at progress 0, is already current while the reward
        // shows.
        Assert.Equal(Mission.Type.JUMP, next.type);
        Assert.Equal(0, next.progress);
        Play.Click("mission.close");
        Play.Until(c, Controller.State.FINISH, 1);
        Assert.False(Play.Shows("mission.close"));
    }
}
