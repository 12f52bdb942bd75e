using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>One test a job of the game, played as the start plays it.</summary>
public class JobTests
{
    [Fact]
    public void TitleFadesInHoldsFadesOutThenLoadsTheGame()
    {
        Engine.Boot(Directory.CreateTempSubdirectory("dovegame").FullName);
        Scene.Title();
        for (int i = 0; i < 60; i++) Engine.Frame(1 / 60f);
        Assert.InRange(GUI.color.a, 0.45f, 0.55f);
        for (int i = 0; i < 540; i++) Engine.Frame(1 / 60f);
        Assert.Equal(0f, GUI.color.a);
        Assert.Null(Engine.level);
        for (int i = 0; i < 180; i++) Engine.Frame(1 / 60f);
        Assert.Equal("LoadingScene", Engine.level);
    }

    [Fact]
    public void ANewGameGetsFiveFoodAndARestartBringsTheGameBack()
    {
        using var game = new Game("DIA", 100);
        Assert.Equal("(5 / 5)", game.PF.foodText.text);
        game.Click("Food");
        game.Step(3.1f);
        game.Click("OpenSetting", "BGM");
        game.Step(3f);
        game.Start();
        Assert.Equal(1, game.Doves("DOVE1"));
        Assert.Equal("1", game.PF.coinText.text);
        Assert.Equal("100", game.PF.diaText.text);
        Assert.Equal("(4 / 5)", game.PF.foodText.text);
        Assert.Equal("1. 둘기", game.PF.dogamText[0].text);
        Assert.False(game.PF.SM.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void FoodComesBackOverTimeAndHatchesADoveThreeSecondsAfterItIsThrown()
    {
        using var game = new Game("firstRewoard", false, "FOODCOUNT", 3);
        game.Click("Food");
        Assert.Equal("(2 / 5)", game.PF.foodText.text);
        game.Step(2.8f);
        Assert.Empty(game.PF.doveList);
        game.Step(0.3f);
        Assert.Equal(1, game.Doves("DOVE1"));
        Assert.True(game.PF.dogamPopup.activeSelf);
        Assert.Equal("1. 둘기", game.PF.dogamPopupNameText.text);
        game.Step(4f);
        Assert.Equal("(3 / 5)", game.PF.foodText.text);
    }

    [Fact]
    public void DovesPeckFeathersWanderAndSortByHeight()
    {
        using var game = new Game("DOVE3", 1, "BOOLDOVE15", true);
        var dove = game.PF.doveList[0];
        var start = dove.transform.position;
        game.Step(3f);
        Assert.Equal("3", game.PF.coinText.text);
        Assert.Equal("+3", GameObject.Find("coin(Clone)").GetComponentsInChildren<UnityEngine.UI.Text>()[0].text);
        Assert.Equal("초당 획득 깃털 :1", game.PF.secondText.text);
        Assert.True(game.PF.secondText.gameObject.activeSelf);
        game.Step(8f);
        Assert.NotEqual(start, dove.transform.position);
        Assert.Equal((int)(-dove.transform.position.y * 100f), dove.GetComponentsInChildren<SpriteRenderer>()[0].sortingOrder);
        dove.transform.position = new Vector3(0f, 6f);
        game.Step(1.1f);
        Assert.InRange(dove.transform.position.y, -4.95f, 4.15f);
    }
}
