/*
 * Tests the present on the finish screen. Start runs first, then the present keys are written to
 * Storage, and Finish plays a lost game so the finish screen reads them. The tests check which of
 * the timer and the open present is shown, and the currency, index and interval stored after a
 * claim.
 */
using Melvero;
using Melvero.Application;
using Xunit;

public class PresentTests
{
    /// <summary>
    /// null writes no keys, so the first finish starts the timer with index 1. -60 puts the saved
    /// time a minute past with index 3, so the present is ready and the index stays 3. 600 puts it
    /// ten minutes ahead, so the timer shows and the index stays 3.
    /// </summary>
    [Theory]
    [InlineData(null, "present.timer", 1)]
    [InlineData(-60, "present.open", 3)]
    [InlineData(600, "present.timer", 3)]
    public void PresentFirstStartsItsTimerOrIsReadyOnceItsSavedTimeIsPast(int? offset, string shown, int index)
    {
        Controller c = Play.Start();
        if (offset != null)
        {
            Storage.SetInt("present.time.current", Times.Now() + offset.Value);
            Storage.SetInt("present.index", 3);
        }
        Play.Finish(c);
        Assert.True(Play.Shows(shown));
        // Exactly one of the timer and the open present may show.
        Assert.False(Play.Shows(shown == "present.open" ? "present.timer" : "present.open"));
        Assert.Equal(index, Storage.GetInt("present.index"));
    }

    [Fact]
    public void PresentTimerCountsDownAndTurnsReadyWhenItsTimeHasPassed()
    {
        Controller c = Play.Finish();
        // Two values are accepted because a second may tick over between Finish and this read.
        Assert.Contains(Play.Text("present.timer"), new[] { "05:00", "04:59" });
        Play.Click("present");
        // Clicking a present that isn't ready gives no currency and opens no claim panel.
        Assert.Equal(0, c.counter.values.currency.current);
        Assert.False(Play.Shows("present.close"));
        // 301 seconds back is one second past the five minutes first shown. The half second that
        // follows lets the display update.
        Storage.SetInt("present.time.current", Times.Now() - 301);
        Play.Seconds(0.5f);
        Assert.True(Play.Shows("present.open"));
        Assert.False(Play.Shows("present.timer"));
    }

    /// <summary>
    /// Index 0 waits 5 minutes and moves to 1. Index 3 stores 60 * 60 = 3600 seconds and moves to
    /// 4. Index 6 wraps to 1, not 0. Every claim gives 30.
    /// </summary>
    [Theory]
    [InlineData(0, 5, 1)]
    [InlineData(1, 15, 2)]
    [InlineData(2, 30, 3)]
    [InlineData(3, 60, 4)]
    [InlineData(4, 15, 5)]
    [InlineData(5, 45, 6)]
    [InlineData(6, 60, 1)]
    public void ReadyPresentGivesCurrencyAndWaitsTheNextIntervalOfItsSchedule(int index, int minutes, int next)
    {
        Controller c = Play.Start();
        // Ten seconds in the past makes the present ready at Finish.
        Storage.SetInt("present.time.current", Times.Now() - 10);
        Storage.SetInt("present.index", index);
        Play.Finish(c);
        Play.Click("present");
        Assert.Equal(30, c.counter.values.currency.current);
        Assert.Equal("+30", Play.Text("present.amount"));
        Assert.Equal(minutes * 60, Storage.GetInt("present.time.elapsed"));
        Assert.Equal(next, Storage.GetInt("present.index"));
        Play.Click("present.close");
        Assert.False(Play.Shows("present.close"));
        // Half a second after closing, the timer for the next interval shows again.
        Play.Seconds(0.5f);
        Assert.True(Play.Shows("present.timer"));
        Assert.False(Play.Shows("present.open"));
    }
}
