/*
 * Starts the game through a GameDriver and checks it passes through the loading state to the login
 * state, with the loading frame shown and then closed.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void TheGameStartsThroughItsStatesToTheLoginState()
    {
        GameDriver game = new GameDriver();
        Assert.IsType<LoginState>(game.State);
        Assert.Equal(GameStateID.ST_LOGIN, game.State.ID);
        Assert.Equal(new[] { "LoadingState", "LoginState" }, game.StatesSeen);
        Assert.Contains(GUIFrameID.LoadingFrame, game.FramesSeen);
        Assert.False(App.Game.GUIFrameMgr.IsActive(GUIFrameID.LoadingFrame));
    }
}
