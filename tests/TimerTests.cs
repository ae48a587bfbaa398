using UnityEngine;
using UnityEngine.UI;
using Xunit;

// B7: the level timer.
public class TimerTests
{
    [Fact]
    public void TimerShowsMinutesAndSecondsAndCountsDown()
    {
        Engine.Reset();
        GameObject text = new GameObject("TimerText");
        text.AddComponent<Text>();
        Timer timer = new GameObject("Timer").AddComponent<Timer>();
        timer.TimerText = text;
        timer.Level_clockTime = 125.7f;
        timer.allowTimer = true;
        Engine.Step(0.1f);
        Assert.Equal("02:05", text.GetComponent<Text>().text);
        Engine.Run(6f);
        Assert.Equal("01:59", text.GetComponent<Text>().text);
    }
}
