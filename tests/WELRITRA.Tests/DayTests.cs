// Tests of the day and night cycle: the day passes in the game scene as the start builds it.
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class DayTests
{
    [Fact]
    public void TheDayEndsAndTheNextBegins()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 60);
        int day = Game.current.currentDay, fireworks = Game.current.fireworksAvailable;
        bool ended = false;
        Sun.instance.onEndOfDay += () => ended = true;
        // Late evening: the rest of the cycle (480 s a day) passes in 3 s.
        Sun.instance.timeOfDay = 1 - 2f / Sun.instance.dayNightCycleDuration;
        Loop.RunFrames(90);

        Assert.True(ended);
        Assert.Equal(day + 1, Game.current.currentDay);
        Assert.Equal(fireworks + 2, Game.current.fireworksAvailable);
        Assert.True(Sun.instance.timeOfDay < 0.01f && Sun.instance.isDay);
        TestScenes.AssertNoException();
    }
}
