using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsMainMenuWithCoinsAndFirstMissionSet()
    {
        Session.Start();

        var screen = Session.Run("screen");

        Assert.Contains("main/mainCoinsText: 250\n", screen);
        Assert.Contains("main/missionsTitle: Mission Set #1\n", screen);
        Assert.Contains("state: not playing", screen);
    }
}
