using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each job of the game, played as a player would.
/// </summary>
public class JobTests : Play
{
    [Fact]
    public void Job01_SplashFadesAndOpensTheMainMenu()
    {
        Boot();
        Assert.Equal("Splash", Scene);
        Do("wait 1.5");
        Assert.Equal("Splash", Scene);
        Do("wait 1");
        Assert.Equal("MainMenu", Scene);
        Assert.Contains("ITA/MainMenu/welcome", heard);
    }

    [Fact]
    public void Job02_MenuCursorMovesWrapsAndSkipsContinueWithoutASave()
    {
        Boot();
        Do("wait 2.5");
        MainMenu menu = Find<MainMenu>();
        Assert.Equal(1, menu.myCursorPos);
        Do("axis Vertical 1", "wait 0.04", "axis Vertical 0", "wait 0.2");
        Assert.Equal(3, menu.myCursorPos);
        Do("axis Vertical -1", "wait 0.04", "axis Vertical 0", "wait 0.2");
        Assert.Equal(1, menu.myCursorPos);
        Do("axis Vertical -1", "wait 0.04", "axis Vertical 0", "wait 0.2", "press A");
        Assert.True(menu.myCreditsPanel.activeSelf);
    }
}
