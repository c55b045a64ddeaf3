/*
 * Loads the level with Cash 700 and checks that Play Games sign-in comes between frames 148 and
 * 151. The cash is posted as a score 51 frames later, and SignOut on GoogleServices ends the
 * sign-in.
 */
using GooglePlayGames;
using UnityEngine;
using Xunit;
using static Play;

public class MainGuiTests
{
    [Fact]
    public void SignsInAfterThreeSecondsThenPostsCash()
    {
        Load(("Cash", 700));
        var games = (PlayGamesPlatform)Social.Active;
        Frames(148);
        Assert.False(games.authenticated);
        Frames(3);
        Assert.True(games.authenticated);
        Frames(51);
        Assert.Equal(700, games.scores["CggIwvbc4hUQAhAF"]);
        GameObject.Find("GoogleServices").SendMessage("SignOut");
        Assert.False(games.authenticated);
    }
}
