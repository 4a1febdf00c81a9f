/*
 * Checks that a key with no row in the text table comes back unchanged, while a key that has a row
 * is translated.
 */
using Xunit;

public class DataTests
{
    [Fact]
    public void AStringWithNoRowInTheTableComesBackAsItsKey()
    {
        new GameDriver();
        Assert.Equal("no_such_key", App.StringResCtrl.GetMutiText("no_such_key"));
        Assert.NotEqual("battle_text_7", App.StringResCtrl.GetMutiText("battle_text_7"));
    }
}
