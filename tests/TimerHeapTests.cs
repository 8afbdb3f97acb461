using System.Collections.Generic;
using UnityEngine;
using Xunit;

// TimerHeap runs on the engine clock: each test drives frames of the engine stand-in.
[Collection("engine")]
public class TimerHeapTests
{
    /// <summary>
    /// The clock moves first, so Update fires what is due at the new time.
    /// </summary>
    static void RunFor(float seconds)
    {
        EngineDriver.RunFor(seconds);
        TimerHeap.Update();
    }

    [Fact]
    public void DueTimersFireInTimeOrderThenAddOrder()
    {
        List<string> fired = new List<string>();
        TimerHeap.AddTimer(200, 0, () => fired.Add("late"));
        TimerHeap.AddTimer(50, 0, () => fired.Add("first"));
        TimerHeap.AddTimer(50, 0, () => fired.Add("second"));
        // At 100 ms both 50 ms timers are due and fire in add order; the 200 ms one waits.
        RunFor(0.1f);
        Assert.Equal(new[] { "first", "second" }, fired);
        RunFor(0.2f);
        Assert.Equal(new[] { "first", "second", "late" }, fired);
        RunFor(0.3f);
        Assert.Equal(3, fired.Count);
    }

    [Fact]
    public void RepeatingTimerFiresEachIntervalUntilDeletedInItsOwnCallback()
    {
        int count = 0;
        uint id = 0;
        // Twelve 50 ms steps would fire it about twelve times; deleting itself on the third call
        // stops it at 3.
        id = TimerHeap.AddTimer(0, 50, () =>
        {
            if (++count == 3)
            {
                TimerHeap.DelTimer(id);
            }
        });
        Assert.NotEqual(0u, id);
        for (int i = 0; i < 12; i++)
        {
            RunFor(0.05f);
        }
        Assert.Equal(3, count);
    }

    [Fact]
    public void DeletedTimerNeverFiresAndUnknownIdsAreIgnored()
    {
        bool fired = false;
        uint id = TimerHeap.AddTimer(30, 0, () => fired = true);
        TimerHeap.DelTimer(0);
        TimerHeap.DelTimer(id + 1000);
        TimerHeap.DelTimer(id);
        RunFor(0.1f);
        Assert.False(fired);
    }
}
