/*
 * Opens the Loading scene, checks that a tip shows and that the bar is partway after 0.2 s, then
 * that the Game scene follows.
 */
using Xunit;

public class LoadingTests
{
    [Fact]
    public void TipShowsAndBarFillsThenGameOpens()
    {
        var play = new Play("Loading");
        play.Do("run 0.2");
        Assert.NotEqual("", Play.Text("Tip"));
        float early = Play.Slider("LoadingBar");
        Assert.InRange(early, 0.01f, 0.99f);
        play.Do("run 1");
        Assert.Contains("scene Game", play.Do("show"));
        play.NoExceptions();
    }
}
