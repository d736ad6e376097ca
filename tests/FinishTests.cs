/*
 * Drives the finish screen and the screens opened from it through Play clicks, checking currency
 * paid, values saved in Storage, URLs opened and how a chosen or unlocked item dresses the next
 * game. Each test builds a Controller, sets counters or saved values before Play.Finish so the
 * finish screen picks its offers from them, then clicks buttons by name and reads what follows.
 */
using System.Linq;
using UnityEngine;
using Melvero;
using Melvero.Platform;
using Melvero.Application;
using Melvero.Application.Entities;
using Melvero.Application.Misc;
using Xunit;

public class FinishTests
{
    /// <summary>
    /// Passed to Play.Start where a test needs the unlock offer to hand out ball 1, as the two
    /// unlock tests check.
    /// </summary>
    const int UnlockSeed = 3;

    static int Currency(Controller c) => c.counter.values.currency.current;

    /// <summary>
    /// Main texture name of the node's renderer, compared below with paths such as Balls/1.
    /// </summary>
    static string Texture(Node node) => node.GetComponent<Renderer>().material.mainTexture.name;

    [Theory]
    [InlineData(3, 0, 0, false, "share")]
    [InlineData(0, 1, 0, false, "video")]
    [InlineData(0, 0, 100, false, "unlock")]
    [InlineData(0, 0, 0, false, "wheel")]
    [InlineData(0, 0, 0, true, "rate")]
    public void FinishOffersShareThenVideoByTheirCountsElseUnlockWheelOrRate(int share, int video, int currency, bool spun, string offer)
    {
        // Rows set one cause each: share counter 3 gives share, video counter 1 gives video, 100
        // currency gives unlock, nothing gives wheel, and a wheel.time an hour ahead hides the
        // wheel so rate shows.
        Controller c = Play.Start(UnlockSeed);
        c.counter.OnCurrency(currency);
        if (spun)
            Storage.SetInt("wheel.time", Times.Now() + 3600);
        c.screens.finish.counterShareButtonElapsed = share;
        c.screens.finish.counterVideoButtonElapsed = video;
        Play.Finish(c);
        // Where(Play.Shows) keeps only the offers on screen, so the equality demands exactly the
        // row's offer and none of the other four.
        Assert.Equal(new[] { offer }, new[] { "share", "video", "unlock", "wheel", "rate" }.Where(Play.Shows));
        // Restart, store, more and present show whatever the offer.
        Assert.True(Play.Shows("restart") && Play.Shows("store") && Play.Shows("more") && Play.Shows("present"));
    }

    [Theory]
    [InlineData("video", true, 50)]
    [InlineData("video", false, 0)]
    [InlineData("share", true, 150)]
    [InlineData("share", false, 0)]
    public void FinishVideoAndShareRewardOnlyWhenDoneAndMakeWayForRate(string offer, bool done, int reward)
    {
        Controller c = Play.Start();
        // Video's counter is 1 in every row and share's is 3 only when share is tested, so the
        // offer on screen is the one clicked.
        c.screens.finish.counterShareButtonElapsed = offer == "share" ? 3 : 0;
        c.screens.finish.counterVideoButtonElapsed = 1;
        Play.Finish(c);
        // The stub's Ad.rewarded and Media.shared decide whether the video counts as watched or
        // the share as done.
        Ad.rewarded = Media.shared = done;
        Play.Click(offer);
        Play.Seconds(1);
        // A second later a done video has paid 50 and a done share 150 with a reward popup, and
        // the offer gives way to rate; a failed one pays 0 and stays.
        Assert.Equal(reward, Currency(c));
        Assert.Equal(done, Play.Shows("reward.close"));
        Assert.Equal(!done, Play.Shows(offer));
        Assert.Equal(done, Play.Shows("rate"));
    }

    [Theory]
    [InlineData(true, 50)]
    [InlineData(false, 0)]
    public void MoreRewardsAWatchedVideoAndGoesBack(bool watched, int reward)
    {
        Controller c = Play.Finish();
        Play.Click("more");
        // Only a watched video on the More screen pays 50; more.back returns to FINISH with
        // restart shown.
        Play.Until(c, Controller.State.MORE, 1);
        Ad.rewarded = watched;
        Play.Click("more.video");
        Assert.Equal(reward, Currency(c));
        Play.Click("more.back");
        Assert.Equal(Controller.State.FINISH, c.state);
        Assert.True(Play.Shows("restart"));
    }

    [Fact]
    public void WheelSpinsOnceForAPrizeThenWaitsAndGoesBack()
    {
        Controller c = Play.Finish();
        Play.Click("wheel");
        Assert.Equal(Controller.State.WHEEL, c.state);
        // Half a second after the wheel opens the Finish screen is gone.
        Play.Seconds(0.5f);
        Assert.False(Play.Shows("Finish"));
        Play.Click("spin");
        // Currency before the spin is 0, so all of it is the prize; it must be one of the wheel's
        // prizes and read as +prize.
        int prize = Currency(c);
        Assert.Contains(prize, c.screens.wheel.prizes);
        Assert.Equal("+" + prize, Play.Text("prize"));
        // A spin saves wheel.time six hours ahead; 5 seconds of slack cover the time passing
        // between the spin and this Times.Now.
        Assert.InRange(Storage.GetInt("wheel.time") - Times.Now(), 6 * 3600 - 5, 6 * 3600);
        // A second spin before that time pays nothing.
        Play.Click("spin");
        Assert.Equal(prize, Currency(c));
        Play.Click("wheel.back");
        Assert.Equal(Controller.State.FINISH, c.state);
        // Back on the finish screen the pending wheel.time hides the wheel offer, so rate shows.
        Play.Seconds(1);
        Assert.False(Play.Shows("wheel"));
        Assert.True(Play.Shows("rate"));
    }

    [Theory]
    [InlineData("ball.1", 150, 50, 1, "Balls/1")]
    [InlineData("ball.2", 150, 150, 0, "Balls/0")]
    [InlineData("ball.random", 0, 0, 2001, "Balls/0 Balls/3")]
    [InlineData("plate.2", 300, 100, 2, "Plates/2")]
    public void StoreChoiceUnlocksWhatIsAffordableAndDressesTheNextGame(string item, int currency, int left, int chosen, string textures)
    {
        Controller c = Play.Start();
        // Ball 3 is marked owned, so the free random row can dress the ball only in ball 0 or ball
        // 3.
        Storage.SetBool("store.ball.3", true);
        c.counter.OnCurrency(currency);
        Play.Finish(c);
        Play.Click("store");
        Play.Until(c, Controller.State.STORE, 1);
        // Rows trace prices: ball 1 takes 150 to 50 and is chosen; ball 2 is not bought with 150,
        // so currency stays and index 0 stays chosen; plate 2 takes 300 to 100.
        Play.Click(item);
        Assert.Equal(left, Currency(c));
        Assert.Equal(chosen, c.controllers.store.GetCurrentIndex(item.StartsWith("plate") ? Item.Type.PLATE : Item.Type.BALL));
        Play.Click("store.back");
        Play.Until(c, Controller.State.FINISH, 1);
        Play.Click("restart");
        Play.Until(c, Controller.State.GAME, 2);
        Play.Frames(1);
        // The choice shows in the next game: a plate choice on the first plate, a ball choice on
        // the character.
        Node dressed = item.StartsWith("plate") ? Play.Active<Plate>(c.elements.plate)[0] : c.character;
        Assert.Contains(Texture(dressed), textures.Split(' '));
    }

    [Fact]
    public void UnlockGivesARandomAffordableBallForTheNextGame()
    {
        Controller c = Play.Start(UnlockSeed);
        c.counter.OnCurrency(100);
        Play.Finish(c);
        Play.Click("unlock");
        // With 100 currency unlock spends all of it on ball 1, saves it as owned, and the ball
        // wears it after restart and in a freshly built game too.
        Assert.Equal("ball 1", Play.Text("unlock.item"));
        Assert.Equal(0, Currency(c));
        Assert.True(Storage.GetBool("store.ball.1"));
        Play.Click("unlock.close");
        Assert.False(Play.Shows("unlock.close"));
        Play.Click("restart");
        Play.Until(c, Controller.State.GAME, 2);
        Assert.Equal("Balls/1", Texture(c.character));
        Controller next = Play.Game(Play.Build());
        Assert.Equal("Balls/1", Texture(next.character));
    }

    [Fact]
    public void UnlockTappedAgainWithNothingAffordableLeftChangesNothing()
    {
        Controller c = Play.Start(UnlockSeed);
        c.counter.OnCurrency(100);
        Play.Finish(c);
        Play.Click("unlock");
        Play.Click("unlock.close");
        // The second unlock is tapped only if still shown; either way currency stays 0 and ball 1
        // stays chosen.
        if (Play.Shows("unlock"))
            Play.Click("unlock");
        Assert.Equal(0, Currency(c));
        Assert.Equal(1, c.controllers.store.GetCurrentIndex(Item.Type.BALL));
    }

    [Fact]
    public void RateOpensTheReviewPage()
    {
        Controller c = Play.Start();
        // A wheel spin pending an hour ahead hides the wheel offer so rate is shown.
        Storage.SetInt("wheel.time", Times.Now() + 3600);
        Play.Finish(c);
        Play.Click("rate");
        // The review URL is the only one opened.
        Assert.Equal(new[] { Media.review }, UnityEngine.Application.openedURLs);
    }

    [Theory]
    [InlineData(3, "instagram")]
    [InlineData(4, "twitter")]
    [InlineData(6, "facebook")]
    public void SocialButtonOpensItsPageAndRewardsTheFirstVisitOnly(int seed, string name)
    {
        // Under each row's argument this network's button shows with its reward mark.
        Controller c = Play.Finish(seed);
        Assert.True(Play.Shows(name + ".reward"));
        Play.Click(name);
        // The click opens one URL holding the network's name and, a second later, pays 50 and
        // saves social.<name>.
        Assert.Contains(name, Assert.Single(UnityEngine.Application.openedURLs));
        Play.Seconds(1);
        Assert.Equal(50, Currency(c));
        Assert.True(Storage.GetBool("social." + name));
        Play.Click("reward.close");
        Assert.False(Play.Shows(name + ".reward"));
        // A second visit opens the page again, counted as the second URL, but pays nothing more.
        Play.Click(name);
        Play.Seconds(1);
        Assert.Equal(50, Currency(c));
        Assert.Equal(2, UnityEngine.Application.openedURLs.Count);

        // A new build with the same argument still shows the button, now without the reward mark,
        // since the first visit is saved.
        Play.Finish(Play.Build(seed));
        Assert.True(Play.Shows(name));
        Assert.False(Play.Shows(name + ".reward"));
    }
}
