using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using Xunit;

/// <summary>One test for each thing the game does, played as the start plays it.</summary>
public class PlayTests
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
        dove.transform.DOKill();
        dove.transform.position = new Vector3(0f, 1.5f);
        game.Step(0.05f);
        Assert.Equal(-150, dove.GetComponentsInChildren<SpriteRenderer>()[0].sortingOrder);
        dove.transform.position = new Vector3(0f, 6f);
        game.Step(1.1f);
        Assert.InRange(dove.transform.position.y, -4.95f, 4.15f);
    }

    [Fact]
    public void DraggingADoveOntoOneOfItsTierMergesThemIntoTheNextTier()
    {
        using var game = new Game("DOVE1", 2);
        game.Play(game.scene.Drag(0, 1));
        game.Step(0.1f);
        Assert.Equal(0, game.Doves("DOVE1"));
        Assert.Equal(1, game.Doves("DOVE2"));
        Assert.Equal(1, ObscuredPrefs.GetInt("DOVE2"));
        Assert.Equal("1 / 5", game.PF.doveCountTxt.text);
        Assert.Equal("1 / 3", game.PF.TP.troCountText[3].text);
    }

    [Fact]
    public void BuyingADoveCostsFeathersAndRaisesItsPrice()
    {
        using var game = new Game("COIN", 1000L, "BOOLDOVE1", true);
        game.Click("OpenShop");
        Assert.Equal("100", game.PF.DB.dove_PriceText[0].text);
        game.Click("DoveBuy1");
        Assert.Equal("900", game.PF.coinText.text);
        Assert.Equal(1, game.Doves("DOVE1"));
        Assert.Equal("150", game.PF.DB.dove_PriceText[0].text);
        Assert.Equal("<size=45>둘기 구매</size>\n구매횟수 : 1회", game.PF.DB.dove_Text[0].text);
    }

    [Fact]
    public void AFeatherUpgradeCostsFeathersAndRaisesItsLevel()
    {
        using var game = new Game("COIN", 1000L, "DOVE1", 1);
        game.Click("OpenItem", "Item0", "Item1");
        Assert.Equal("740", game.PF.coinText.text);
        Assert.Equal("<size=45>둘기 최대치 증가</size>\n6 -> 7\n최대 개체 수가 증가한다.", game.PF.IT.itemText[0].text);
        Assert.Equal("320", game.PF.IT.itemPriceText[0].text);
        Assert.Equal("1 / 6", game.PF.doveCountTxt.text);
        Assert.Equal(2.9f, (float)game.PF.eatSpeed);
        Assert.Equal("초당 획득 깃털 :" + (1 / 2.9f), game.PF.secondText.text);
        Assert.Equal("buy", game.PF.SM.SFXAS.lastShot.name);
    }

    [Fact]
    public void DiaItemsCostDiaAndShowWhatTheyBring()
    {
        using var game = new Game("DIA", 1000, "firstRewoard", false);
        game.Click("OpenItem", "Item2", "Item6", "Item7", "Item8", "Item9", "Item10", "ItemMove", "ItemPlus");
        Assert.Equal("(5 / 5)", game.PF.foodText.text);
        Assert.Equal((1000 - 1 - 5 * 50 - 100 - 100).ToString("n0"), game.PF.diaText.text);
        Assert.True(ObscuredPrefs.GetBool("ISFIREDOVE"));
        foreach (var shown in new[] { game.PF.IT.hamsterIdle, game.PF.IT.rabbit, game.PF.IT.beaverActive, game.PF.IT.mimicActive, game.PF.IT.foodAutoActive, game.PF.IT.moveOnOffBtn, game.PF.IT.plusOnOffBtn, game.PF.GB.cupidOnOff })
            Assert.True(shown.activeInHierarchy, shown.name);
        Assert.Equal("최고레벨", game.PF.IT.moveOnOffText.text);
    }

    [Fact]
    public void CupidBringsTwoDovesOfATierTogetherUnderAHeart()
    {
        using var game = new Game("cupidPRICE", 1, "DOVE4", 2);
        game.Step(30f);
        Assert.True(game.PF.doveList.TrueForAll(d => d.GetComponent<DoveEat>().isCupid));
        game.Step(1.1f);
        Assert.Equal(1, game.Doves("DOVE5"));
        Assert.Equal("cupid", game.PF.SM.SFXAS.lastShot.name);
        Assert.True(game.PF.IT.rabbitAttack.activeSelf);
        game.Step(2f);
        Assert.Equal("1 / 1", game.PF.TP.troCountText[7].text);
    }

    [Fact]
    public void BeaverTimeChangesTheMusicAndSpeedsUpPecking()
    {
        using var game = new Game("beaverPRICE", 1, "DOVE1", 5);
        game.Step(200f, 0.1f);
        Assert.True(game.PF.IT.beaverTimeText.activeSelf);
        game.Step(2.1f);
        Assert.Equal("beaver", game.PF.SM.GetComponent<AudioSource>().clip.name);
        Assert.Equal("beaver_text", game.PF.SM.SFXAS.lastShot.name);
        Assert.Equal(0.1f, (float)game.PF.eatSpeed);
        Assert.True(game.PF.IT.lightActive.activeSelf);
        long before = ObscuredPrefs.GetLong("COIN");
        game.Step(5f);
        long beaverTime = ObscuredPrefs.GetLong("COIN") - before;
        Assert.Equal("bgm", game.PF.SM.GetComponent<AudioSource>().clip.name);
        Assert.Equal(3f, (float)game.PF.eatSpeed);
        game.Step(5f);
        Assert.True(beaverTime > 3 * (ObscuredPrefs.GetLong("COIN") - before - beaverTime));
        Assert.Equal("1 / 1", game.PF.TP.troCountText[5].text);
    }

    [Fact]
    public void TheMimicBoxOpensAndItsButtonGivesDia()
    {
        using var game = new Game("mimicPRICE", 1);
        Assert.Equal("Mimic is not interactable", game.scene.Click("Mimic"));
        game.Step(300f, 0.1f);
        Assert.Equal("mimic_wave", game.PF.SM.SFXAS.lastShot.name);
        game.Click("Mimic");
        game.Step(1f);
        Assert.Equal("1", game.PF.diaText.text);
        Assert.Equal("1 / 1", game.PF.TP.troCountText[8].text);
        Assert.Equal("Mimic is not interactable", game.scene.Click("Mimic"));
    }

    [Fact]
    public void AutoFoodThrowsFoodWhileItsToggleIsOn()
    {
        using var game = new Game("foodAutoPRICE", 1);
        game.Step(33f);
        Assert.Equal("(4 / 5)", game.PF.foodText.text);
        game.Click("FoodAutoToggle");
        game.Step(33f);
        Assert.Single(game.PF.doveList);
    }

    [Fact]
    public void TheEggAppearsCracksUnderTapsAndGivesFeathersOrDia()
    {
        using var game = new Game("BOOLDOVE1", true);
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.False(game.PF.eggPrefab.activeSelf);
        game.Step(100f, 0.1f);
        Assert.True(game.PF.eggPrefab.activeSelf);
        var egg = game.PF.eggTr.position;
        for (int i = 0; i < 4; i++) game.Play(game.scene.Tap(egg.x, egg.y));
        Assert.Equal("egg3", game.PF.eggPrefab.GetComponent<SpriteRenderer>().sprite.name);
        game.Step(2.5f);
        Assert.False(game.PF.eggPrefab.activeSelf);
        Assert.True(game.PF.coinText.text == "10" || game.PF.diaText.text == "1");
        Assert.Equal("1 / 1", game.PF.TP.troCountText[9].text);
    }

    [Fact]
    public void AReachedTrophyGivesDiaAndSetsTheNextGoal()
    {
        using var game = new Game("TROFOODCOUNT", 4);
        Assert.True(game.PF.TP.mark.activeSelf);
        game.Click("OpenTrophy", "Trophy1");
        game.Step(1f);
        Assert.Equal("1", game.PF.diaText.text);
        Assert.Equal("6회 먹이 주기", game.PF.TP.troText[1].text);
        Assert.Equal("1 / 6", game.PF.TP.troCountText[1].text);
        Assert.False(game.PF.TP.troBtnActive[1].interactable);
        Assert.False(game.PF.TP.mark.activeSelf);
    }

    [Fact]
    public void TheDogamShowsFoundDovesAndMutantsAndSwapsTheirSkins()
    {
        using var game = new Game("BOOLDOVE3", true, "MUTANTOPEN4", true, "MUTANTOPEN5", true, "DOVE5", 1);
        Assert.Equal("1 / 5+1", game.PF.doveCountTxt.text);
        game.Click("OpenDogam");
        Assert.Equal("Dogam4 is not shown", game.scene.Click("Dogam4"));
        game.Click("Dogam3");
        Assert.Equal("3. 닭둘기", game.PF.dogamPopupNameText.text);
        game.Click("DogamClose", "DogamMutants", "Mutant5");
        Assert.Equal("보유능력 : 깃털 2배 아이템 시간 2분 증가", game.PF.MD.mutantDogamPopupAbilityText.text);
        game.Click("MutantChange");
        Assert.Equal("원래대로", game.PF.MD.mutantChangeBtnText.text);
        Assert.Equal("mutant5_0", game.PF.doveList[0].GetComponent<DoveEat>().dove_0.GetComponent<SpriteRenderer>().sprite.name);
        game.Start();
        Assert.Equal("mutant5_0", game.PF.doveList[0].GetComponent<DoveEat>().dove_0.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void PanelsOpenAndCloseAndEveryTenthOpeningShowsAnAd()
    {
        using var game = new Game();
        game.Click("OpenItem");
        Assert.True(game.PF.PN.itemPanel.activeSelf && game.PF.PN.backArrow.activeSelf);
        Assert.False(game.PF.isPanel);
        game.Click("BackArrow");
        Assert.False(game.PF.PN.itemPanel.activeSelf);
        game.Play(new System.Action[] { () => Input.Press(KeyCode.Escape) });
        Assert.True(game.PF.PN.exitPanel.activeSelf);
        for (int i = 1; i < 109; i++) game.Click("OpenShop", "OpenShop");
        Assert.Equal(10, Engine.log.FindAll(l => l.StartsWith("interstitial")).Count);
        Assert.False(game.PF.BOLAD.activeSelf);
        game.Click("OpenItem");
        Assert.True(game.PF.BOLAD.activeSelf);
        game.Click("BOLLink", "OpenSetting", "Exit", "ExitYes");
        Assert.Contains("open https://play.google.com/store/apps/details?id=com.EldaLin.BOG", Engine.log);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void BackgroundsAreBoughtForDiaAppliedAndKept()
    {
        using var game = new Game("DIA", 100);
        game.Click("OpenItem", "ItemTab1", "BgNext");
        Assert.True(game.PF.BG.buyBtn.activeSelf);
        game.Click("BgBuy");
        Assert.Equal("0", game.PF.diaText.text);
        Assert.Equal("적용하기", game.PF.BG.selectText.text);
        game.Click("BgSelect");
        Assert.Equal("현재배경", game.PF.BG.selectText.text);
        game.Start();
        Assert.Equal("bg1_0", game.PF.BG.backImage[0].sprite.name);
    }

    [Fact]
    public void SettingsTurnSoundOffTakeCouponsOnceAndLowerTheFrameRate()
    {
        using var game = new Game();
        var setting = (Setting)game.scene.behaviours["Setting"];
        game.Click("OpenSetting", "BGM", "SFX", "Low", "Coupon");
        Assert.False(game.PF.SM.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(Color.gray, setting.colorBGM.color);
        Assert.True(game.PF.SM.SFXAS.mute);
        Assert.Equal(30, Application.targetFrameRate);
        var result = setting.cp_resultText;
        foreach (var (code, said) in new[] { ("million", "<color=#BB1313>다이아 100</color>개를 얻었습니다."), ("million", "<color=#BB1313>이미 사용한 쿠폰입니다.</color>"), ("nope", "<color=#BB1313>존재하지않는 쿠폰입니다.</color>") })
        {
            Assert.Null(game.scene.Type("CouponInput", code));
            game.Click("CouponOK");
            Assert.Equal(said, result.text);
        }
        Assert.Equal("100", game.PF.diaText.text);
        game.Click("Credit");
        Assert.True(setting.creditPanel.activeSelf);
        game.Click("Cafe");
        Assert.Contains("open http://cafe.naver.com/eldalin", Engine.log);
    }

    [Fact]
    public void RewardedAdsDoubleFeathersAndGiveDiaThenCoolDown()
    {
        using var game = new Game("DOVE1", 1);
        game.Click("OpenItem", "Ad0", "Ad1");
        Assert.False(game.PF.UA.BtnArr[0].interactable);
        Assert.True(game.PF.UA.BtnArr2[1].activeSelf);
        game.Step(3f);
        Assert.Equal("2", game.PF.coinText.text);
        Assert.Equal("3", game.PF.diaText.text);
        Assert.StartsWith("<size=45>5분동안 깃털 2배</size>\n쿨타임 04:5", game.PF.UA.BtnText[0].text);
    }

    [Fact]
    public void ReviewAndLikeGiveDia()
    {
        using var game = new Game();
        game.Click("OpenSetting", "Review", "ReviewOK", "Like", "LikeOK");
        game.Step(2f);
        Assert.Equal("15", game.PF.diaText.text);
        Assert.Contains("open https://play.google.com/store/apps/details?id=com.EldaLin.DoveGame", Engine.log);
        Assert.False(game.PF.PN.reviewPanel.activeSelf);
    }

    [Fact]
    public void FieldTogglesFlipTheirPadAndAreKept()
    {
        using var game = new Game("MOVEONOFFBUY", true, "PLUSONOFFBUY", true, "cupidPRICE", 1, "foodAutoPRICE", 1);
        game.Click("MoveToggle", "PlusToggle", "CupidToggle", "FoodAutoToggle");
        game.Start();
        Assert.False(game.PF.isMoveOnOff || game.PF.isPlusOnOff || game.PF.isCupidOnOff || game.PF.isFoodAutoOnOff);
        Assert.Equal("move_off plus_off cupid_off foodauto_off", string.Join(" ", game.PF.moveOnOffImg.sprite.name, game.PF.plusOnOffImg.sprite.name, game.PF.cupidOnOffImg.sprite.name, game.PF.foodAutoOnOffImg.sprite.name));
        game.Click("MoveToggle");
        Assert.Equal("move_on", game.PF.moveOnOffImg.sprite.name);
    }

    [Fact]
    public void SoundsPlayOnTheirEvents()
    {
        using var game = new Game("DIA", 100);
        var sfx = game.PF.SM.SFXAS;
        game.Click("Food");
        Assert.Equal("button", sfx.lastShot.name);
        game.Step(3.1f);
        Assert.Equal("smoke", sfx.lastShot.name);
        game.Click("OpenItem", "Item9");
        Assert.Equal("buy", sfx.lastShot.name);
    }

    [Fact]
    public void AGameClockAheadOfTheWallClockShowsTheHackPanelThenQuits()
    {
        using var game = new Game();
        Time.wallClock = () => 0f;
        game.Step(2f);
        Assert.True(((SpeedHack)game.scene.behaviours["SpeedHack"]).hackPanel.activeSelf);
        Assert.False(Engine.quit);
        game.Step(3.1f);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void ShareAsksForThePermissionThenSharesTheScreen()
    {
        using var game = new Game();
        game.Click("OpenShare", "ShareScreen");
        game.Step(1.2f);
        var shared = Engine.log.Find(l => l.StartsWith("share 비둘기키우기! 같이해요! "));
        Assert.NotNull(shared);
        Assert.True(File.Exists(shared.Substring("share 비둘기키우기! 같이해요! ".Length)));
    }

    [Fact]
    public void CoolDownBarsFillOverTheirTime()
    {
        using var game = new Game("firstRewoard", false, "FOODCOUNT", 0);
        game.Step(15f);
        Assert.InRange(game.PF.GB.cupidBar.fillAmount, 0.45f, 0.5f);
        Assert.InRange(game.PF.FD.foodCooltime.fillAmount, 0.1f, 0.15f);
    }

    [Fact]
    public void TheRotatorExampleTurnsAroundY()
    {
        using var game = new Game();
        var rotator = game.scene.behaviours["ActRotatorExample"].transform;
        var y = rotator.eulerAngles.y;
        game.Step(2f);
        Assert.Equal(10f, rotator.eulerAngles.y - y, 2);
    }

    [Fact]
    public void LastTierDovesAddTheirCountInPercentToEachPeck()
    {
        using var game = new Game("DOVE42", 2);
        game.Click("OpenItem", "ItemTab2");
        Assert.Equal("팝콘둘기 : 2마리\n깃털 + 2%", game.PF.GI.lastDoveText.text);
        game.Step(3f);
        Assert.Equal((2 * (8407925 + 168158)).ToString("n0"), game.PF.coinText.text);
    }

    [Fact]
    public void TheTutorialShowsOnANewGameAndTheTipAfter45Seconds()
    {
        using (var game = new Game())
            Assert.True(game.PF.tutoActive.activeSelf);
        using var tipped = new Game("TUTORIAL", 6);
        Assert.False(tipped.PF.tutoActive.activeSelf);
        tipped.Step(45f);
        Assert.True(tipped.PF.tutoActive.activeSelf);
    }
}
