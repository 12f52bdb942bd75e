/*
 * Checks the game's refusal paths: purchases without enough currency, food with none left or a
 * full field, hidden or maxed shop entries, merges that must not happen, trophy display, ad
 * cooldown and offline buttons, the macro check, and dove pricing. Each test builds a Game from
 * key/value pairs, drives it with clicks, drags and time steps, and then reads UI text or stored
 * values. Red text means the count is flashing, and scene.Click returns a message naming why a
 * control was refused.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>The rules and error paths the plays rest on.</summary>
public class RuleTests
{
    [Fact]
    public void WithoutEnoughFeathersOrDiaNothingIsBoughtAndTheCountFlashes()
    {
        // With 99 coins, the first dove, the item and the background are all out of reach.
        using var game = new Game("COIN", 99L, "BOOLDOVE1", true);
        game.Click("OpenShop", "DoveBuy1");
        Assert.True(Game.Red(game.PF.coinText));
        game.Click("OpenItem", "Item0");
        // Once 0.35 seconds pass, the coin flash has ended, so the diamond flash below comes from
        // the Item6 click alone.
        game.Step(0.35f);
        Assert.False(Game.Red(game.PF.coinText));
        game.Click("Item6");
        Assert.True(Game.Red(game.PF.diaText));
        game.Click("ItemTab1", "BgNext", "BgBuy");
        Assert.Empty(game.PF.doveList);
        // Nothing bought: the coin count and the stored values all stay at their defaults.
        Assert.Equal("99", game.PF.coinText.text);
        // The default is 5, so this passes if the key was never written or was left at 5.
        Assert.Equal(5, ObscuredPrefs.GetInt("DOVEMAXCOUNT", 5));
        Assert.False(ObscuredPrefs.GetBool("ISFIREDOVE") || ObscuredPrefs.GetBool("ISBGBUY1"));
    }

    [Fact]
    public void NoFoodOrAFullFieldStopsFoodAndDoveBuying()
    {
        // With the first reward off, there is no food, so clicking flashes the food count and no
        // dove appears even after 3.1 seconds.
        using (var hungry = new Game("firstRewoard", false))
        {
            hungry.Click("Food");
            Assert.True(Game.Red(hungry.PF.foodText));
            hungry.Step(3.1f);
            Assert.Empty(hungry.PF.doveList);
        }
        // Five tier-1 doves fill the default capacity of 5, shown as "(5 / 5)", so food and buying
        // are both refused.
        using var full = new Game("DOVE1", 5, "BOOLDOVE1", true, "COIN", 1000L);
        full.Click("Food");
        Assert.True(Game.Red(full.PF.doveCountTxt));
        Assert.Equal("(5 / 5)", full.PF.foodText.text);
        full.Click("OpenShop", "DoveBuy1");
        Assert.Equal("1,000", full.PF.coinText.text);
        Assert.Equal(5, full.PF.doveList.Count);
    }

    [Fact]
    public void AnUndiscoveredTierCannotBeBought()
    {
        using var game = new Game("COIN", 1000L);
        game.Click("OpenShop", "DoveBuy2");
        // Only tier 1 is discovered, so the tier-7 button is hidden and the click is refused
        // without a coin flash.
        Assert.Equal("DoveBuy7 is not shown", game.scene.Click("DoveBuy7"));
        Assert.Empty(game.PF.doveList);
        Assert.Equal("1,000", game.PF.coinText.text);
        Assert.False(Game.Red(game.PF.coinText));
    }

    [Fact]
    public void AnItemAtItsTopLevelCannotBeBought()
    {
        // The coins are far above any price, so the top-level label on items 0 and 6 is the only
        // thing that blocks the purchase.
        using var game = new Game("doveMaxCountPRICE", 37, "DOVEMAXCOUNT", 42, "magicPRICE", 16, "COIN", 999999999L);
        game.Click("OpenItem");
        Assert.Equal("최고레벨", game.PF.IT.itemPriceText[0].text);
        Assert.Equal("<size=45>둘기 최대치 증가</size>\n42\n최대 개체 수가 증가한다.", game.PF.IT.itemText[0].text);
        Assert.Equal("최고레벨", game.PF.IT.itemPriceText[6].text);
        Assert.Equal("Item0 is not interactable", game.scene.Click("Item0"));
        Assert.Equal("Item6 is not interactable", game.scene.Click("Item6"));
    }

    [Fact]
    public void TheLastTierAndAnOffPlusPadNeverMergeAndHamsterMagicJumpsTwoTiers()
    {
        // The last tier has nothing to merge into, so both doves remain.
        using (var last = new Game("DOVE42", 2))
        {
            last.Play(last.scene.Drag(0, 1));
            Assert.Equal(2, last.Doves("DOVE42"));
        }
        using (var off = new Game("DOVE1", 2, "PLUSONOFF", false))
        {
            off.Play(off.scene.Drag(0, 1));
            Assert.Equal(2, off.Doves("DOVE1"));
            var dragged = off.PF.doveList[0].transform;
            // A dove dropped at y = 6 must be pulled back into the field within 1.1 seconds.
            dragged.position = new Vector3(0f, 6f);
            off.Step(1.1f);
            Assert.InRange(dragged.position.y, -4.95f, 4.15f);
        }
        // With magic on and its chance value at 101, merging two tier-1 doves skips tier 2 and
        // gives one tier-3 dove.
        using var magic = new Game("DOVE1", 2, "ISFIREDOVE", true, "FIREDOVEPRECENT", 101, "BOOLDOVE3", true);
        magic.Play(magic.scene.Drag(0, 1));
        Assert.Equal(1, magic.Doves("DOVE3"));
        Assert.Equal(0, magic.Doves("DOVE2"));
    }

    [Fact]
    public void ATrophyShowsItsProgressAndEndsDone()
    {
        using var game = new Game("TROMIXCOUNT", 2, "foodCountMAXCOUNT", 19);
        // A progress of 2 out of a target of 3 gives a partly filled bar of 340 units.
        Assert.Equal("2 / 3", game.PF.TP.troCountText[3].text);
        Assert.Equal(340f, game.PF.TP.troBar[3].sizeDelta.x, 1);
        Assert.Equal("완료", game.PF.TP.troCountText[1].text);
        Assert.False(game.PF.TP.mark.activeSelf);
    }

    [Fact]
    public void TheAdCoolDownEndsAndWithoutNetworkTheAdButtonsAreOff()
    {
        // A 2-second cooldown keeps ad button 0 off until the 3.2-second step has passed.
        using (var game = new Game("ADS0", true, "ADSTIMECOUNT0", 2, "DOVE1", 1))
        {
            Assert.False(game.PF.UA.BtnArr[0].interactable);
            game.Step(3.2f);
            Assert.True(game.PF.UA.BtnArr[0].interactable);
            Assert.False(game.PF.isAdsCoin);
        }
        // Reachability is set before the game is built, so startup sees the offline state.
        Application.internetReachability = NetworkReachability.NotReachable;
        using var offline = new Game();
        Assert.False(offline.PF.UA.BtnArr[0].interactable || offline.PF.UA.BtnArr[1].interactable);
        Assert.Equal("인터넷 연결 후", offline.PF.UA.freeText[0].text);
    }

    [Fact]
    public void TheMacroCheckStopsTimeUntilTheShownNumberIsTyped()
    {
        using var game = new Game("mimicPRICE", 1, "MACROCOUNT", 40);
        // These steps build up to the macro check, which shows after the Mimic click.
        game.Step(300f, 0.1f);
        game.Click("Mimic");
        game.Step(1f);
        Assert.True(game.PF.PN.macroPanel.activeSelf);
        var fill = game.PF.GB.cupidBar.fillAmount;
        game.Step(5f);
        // While the panel is open, time is stopped, so the bar fill does not change.
        Assert.Equal(fill, game.PF.GB.cupidBar.fillAmount);
        game.scene.Type("MacroInput", "1");
        game.Click("MacroOK");
        // A wrong number keeps time stopped. Only the shown number resumes it.
        Assert.Equal(0f, Time.timeScale);
        game.scene.Type("MacroInput", game.PF.PN.macroText.text);
        game.Click("MacroOK");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(game.PF.PN.macroPanel.activeSelf);
    }

    [Fact]
    public void DovePricesFollowTheirPurchaseCountAndDiscount()
    {
        using (var game = new Game("DOVEBUYCOUNT2", 1, "DOVEBUYCOUNT3", 3, "DOVEBUYCOUNT25", 2))
        {
            var prices = game.PF.DB.dove_PriceText;
            // Each tier's price rises with its own purchase count. Tier 1, never bought, stays at
            // 100.
            Assert.Equal(new[] { "100", "300", "1,200", "5,065,600" }, new[] { prices[0].text, prices[1].text, prices[2].text, prices[24].text });
        }
        using var discounted = new Game("MUTANTOPEN11", true);
        // The unlock takes 5% off, so the unbought tier-1 price of 100 becomes 95.
        Assert.Equal("95", discounted.PF.DB.dove_PriceText[0].text);
    }
}
