// Builds the game's two scenes from the real classes, as the Unity scenes hold them: the objects the
// scripts find by name, every reference the behaviours hold, the prefabs, the animation events and the
// buttons' OnClick handlers. The start (Program.cs) and the tests both play through it.
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.Examples;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Collects what the console needs from a built scene: buttons and input fields by name, behaviours
/// by type name, and the panels that start hidden.
/// </summary>
public class Scene
{
    /// <summary>
    /// Keyed by the name given to Btn or Wire. A later button with the same name replaces the
    /// earlier one.
    /// </summary>
    public readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();
    /// <summary>
    /// The Texts that the type command writes into, keyed MacroInput and CouponInput.
    /// </summary>
    public readonly Dictionary<string, Text> inputs = new Dictionary<string, Text>();
    /// <summary>
    /// One entry per type name. Only components that are MonoBehaviours are kept, and a second Add
    /// of the same type replaces the first.
    /// </summary>
    public readonly Dictionary<string, MonoBehaviour> behaviours = new Dictionary<string, MonoBehaviour>();
    public readonly List<GameObject> panels = new List<GameObject>();
    /// <summary>
    /// Set only in the title scene, and PF only in the game scene. Program.Show tells the two
    /// scenes apart by whether title is null.
    /// </summary>
    public TitleScene title;
    public Prefs PF;

    public static Scene Title()
    {
        var s = new Scene();
        Engine.Load(() => s.title = s.Add<TitleScene>("TitleScene"));
        s.title.FadeTexture = new Texture2D { name = "fade" };
        return s;
    }

    public static Scene Game()
    {
        var s = new Scene();
        Engine.Load(s.BuildGame);
        return s;
    }

    /// <summary>A press on a shown button; null, or why nothing happened.</summary>
    public string Click(string name)
    {
        if (!buttons.TryGetValue(name, out var b)) return "no button " + name;
        if (!b.gameObject.activeInHierarchy || b.GetComponent<Image>()?.raycastTarget == false) return name + " is not shown";
        if (!b.interactable) return name + " is not interactable";
        b.onClick.Invoke();
        return null;
    }

    public string Type(string name, string text)
    {
        // Writes the text straight into the Text. The write is refused while its object is
        // inactive, for example while the coupon panel is closed.
        if (!inputs.TryGetValue(name, out var input) || !input.gameObject.activeInHierarchy) return "no input field " + name;
        input.text = text;
        return null;
    }

    /// <summary>The input of each frame: press on dove i, move onto dove j, release.</summary>
    public Action[] Drag(int i, int j)
    {
        var from = PF.doveList[i].transform;
        var to = PF.doveList[j].transform;
        return new Action[] { () => Input.Press(OnScreen(from.position)), () => Input.mousePosition = OnScreen(to.position), () => Input.Release(OnScreen(to.position)) };
    }

    /// <summary>
    /// Presses and releases at the same world point on two consecutive frames.
    /// </summary>
    public Action[] Tap(float x, float y) =>
        new Action[] { () => Input.Press(OnScreen(new Vector2(x, y))), () => Input.Release(OnScreen(new Vector2(x, y))) };

    /// <summary>
    /// Uses Camera.main, which in the game scene is the camera that BuildGame tags MainCamera.
    /// </summary>
    static Vector3 OnScreen(Vector3 world) => Camera.main.WorldToScreenPoint(world);

    static Sprite Sprite(string name) => new Sprite { name = name };
    /// <summary>
    /// Calls make with each index from 0 to count−1 in order. For example, Many(3, i =&gt; i * 2)
    /// gives 0, 2, 4. A maker may read arrays that were filled earlier.
    /// </summary>
    static T[] Many<T>(int count, Func<int, T> make)
    {
        var items = new T[count];
        for (int i = 0; i < count; i++) items[i] = make(i);
        return items;
    }

    /// <summary>
    /// A null parent leaves the object at the root. Passing active as false creates it hidden.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent?.transform);
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// The object's name is what lookups by name see, for example GoldItem's
    /// GameObject.Find("PlayerPrefs"). The type name is what the show command takes.
    /// </summary>
    T Add<T>(string name, GameObject parent = null) where T : Component
    {
        var c = Obj(name, parent).AddComponent<T>();
        if (c is MonoBehaviour b) behaviours[typeof(T).Name] = b;
        return c;
    }

    /// <summary>
    /// Panels start hidden and are listed, so that show can report which of them are open.
    /// </summary>
    GameObject Panel(string name, GameObject parent)
    {
        var o = Obj(name, parent, false);
        panels.Add(o);
        return o;
    }

    /// <summary>
    /// The object is created with a RectTransform, so the cast holds. The parent must not be null,
    /// because it is dereferenced.
    /// </summary>
    static RectTransform Rect(string name, GameObject parent, bool active = true)
    {
        var o = new GameObject(name, typeof(RectTransform));
        o.transform.SetParent(parent.transform);
        o.SetActive(active);
        return (RectTransform)o.transform;
    }

    /// <summary>
    /// Adds the calls as listeners in the given order and registers the button under name.
    /// </summary>
    Button Wire(string name, Button button, params UnityAction[] calls)
    {
        foreach (var call in calls) button.onClick.AddListener(call);
        buttons[name] = button;
        return button;
    }

    /// <summary>
    /// The Image is added first, so Scene.Click's raycastTarget check and any
    /// GetComponent&lt;Image&gt;() on the button find it.
    /// </summary>
    Button Btn(string name, GameObject parent, params UnityAction[] calls)
    {
        var o = Obj(name, parent);
        o.AddComponent<Image>();
        return Wire(name, o.AddComponent<Button>(), calls);
    }

    static Text Txt(string name, GameObject parent) => Obj(name, parent).AddComponent<Text>();
    static Image Img(string name, GameObject parent, bool active = true) => Obj(name, parent, active).AddComponent<Image>();

    /// <summary>
    /// Runs inside Engine.Load. The behaviours are added first because a method group such as
    /// PF.FD.FoodThrow binds its object when the delegate is made. Every PF field used in a handler
    /// must therefore be set before the button that uses it.
    /// </summary>
    void BuildGame()
    {
        var PF = this.PF = Add<Prefs>("PlayerPrefs");
        // The MainCamera tag is what lets Camera.main find this camera for OnScreen.
        Obj("Main Camera").Also(o => o.tag = "MainCamera").AddComponent<Camera>();
        Obj("coinCanvas");
        var field = Obj("Field");
        var ui = Obj("Canvas");

        PF.FD = Add<Food>("Food");
        PF.DM = Add<DoveMove>("DoveMove");
        PF.DB = Add<DoveBuy>("DoveBuy");
        PF.TP = Add<Trophy>("Trophy");
        PF.PN = Add<Panels>("Panels");
        PF.SM = Add<SoundManager>("SoundManager");
        PF.AD = Add<AdMob>("AdMob");
        PF.GB = Add<GageBar>("GageBar");
        PF.IT = Add<Item>("Item");
        PF.MD = Add<MutantDove>("MutantDove");
        PF.UA = Add<UnityAdsHelper>("UnityAdsManager");
        PF.BG = Add<BackGround>("BackGround");
        PF.GI = Add<GoldItem>("GoldItem");
        var setting = Add<Setting>("Setting");
        var review = Add<Review>("Review");
        var speedHack = Add<SpeedHack>("SpeedHack");
        var share = Add<TestShare>("TestShare");
        Add<ActRotatorExample>("Rotator");
        var egg = PF.EG = Add<Egg>("EggIdle");

        // top of the screen
        PF.coinText = Txt("CoinText", ui);
        PF.diaText = Txt("DiaText", ui);
        // One Text shared by Prefs and Food, so both write the same food count.
        PF.foodText = PF.FD.foodText = Txt("FoodText", ui);
        PF.doveCountTxt = Txt("DoveCountText", ui);
        PF.secondText = Txt("SecondText", ui);
        PF.secondText.gameObject.SetActive(false);
        PF.tutoActive = Panel("Tutorial", ui);
        var food = Btn("Food", ui, PF.FD.FoodThrow).gameObject;
        PF.FD.foodCooltime = Img("FoodCooltime", food);
        PF.IT.foodUpgradeImg = new[] { Img("FoodIcon", food) };

        // doves and what appears on the field
        PF.MD.doveImage0 = Many(42, i => Sprite("dove" + (i + 1) + "_0"));
        PF.MD.doveImage1 = Many(42, i => Sprite("dove" + (i + 1) + "_1"));
        PF.MD.mutantImage0 = Many(42, i => Sprite("mutant" + (i + 1) + "_0"));
        PF.MD.mutantImage1 = Many(42, i => Sprite("mutant" + (i + 1) + "_1"));
        var coin = Obj("coin");
        Txt("coinText0", coin);
        Txt("coinText1", coin);
        Engine.Prefab(coin);
        // Prefab i is the dove DOVE(i+1), tagged with its own name. Its dove_0 and dove_1 children
        // show that dove's two sprites, and every dove shares the one coin prefab.
        PF.dovePrefab = Many(42, i =>
        {
            var dove = Obj("DOVE" + (i + 1));
            dove.tag = dove.name;
            var eat = dove.AddComponent<DoveEat>();
            eat.dove_0 = Obj("dove_0", dove).Also(o => o.AddComponent<SpriteRenderer>().sprite = PF.MD.doveImage0[i]);
            eat.dove_1 = Obj("dove_1", dove).Also(o => o.AddComponent<SpriteRenderer>().sprite = PF.MD.doveImage1[i]);
            eat.coinPlus = coin;
            dove.AddComponent<Sorting>();
            dove.AddComponent<CircleCollider2D>();
            return Engine.Prefab(dove);
        });
        // Food and smoke share one prefab between Food.paticle and DoveMove.smoke.
        PF.FD.foodPrefab = Many(30, i => Engine.Prefab(Obj("food" + (i + 1))));
        PF.FD.paticle = PF.DM.smoke = Engine.Prefab(Obj("smoke"));
        PF.DM.fire = Engine.Prefab(Obj("fire"));
        PF.heartPrefab = Engine.Prefab(Obj("heart"));
        PF.HeartPos = Engine.Prefab(Obj("heartPos"));

        egg.gameObject.tag = "EGG";
        egg.gameObject.AddComponent<SpriteRenderer>();
        egg.gameObject.AddComponent<Animator>().events[""] = new[] { "AniStart" };
        egg.gameObject.AddComponent<CircleCollider2D>();
        egg.eggImageArr = Many(4, i => Sprite("egg" + i));
        egg.eggTextPrefab = Obj("EggText", ui);
        Txt("eggText0", egg.eggTextPrefab);
        Txt("eggText1", egg.eggTextPrefab);
        // Index 0 is the coin and index 1 the diamond, in startPos, finishPos and popupImage
        // alike. This pairs each start point with its counter text.
        egg.startPos = new[] { Obj("EggCoin", ui, false), Obj("EggDia", ui, false) };
        egg.finishPos = new[] { PF.coinText.transform, PF.diaText.transform };
        egg.popup = Panel("EggPopup", ui);
        egg.popupImage = new[] { Obj("EggPopupCoin", egg.popup, false), Obj("EggPopupDia", egg.popup, false) };
        egg.popupText = Txt("EggPopupText", egg.popup);
        // The rewarded ad is shown first, and the popup is hidden after it.
        Btn("EggAd", egg.popup, PF.UA.ShowRewardedAd, () => egg.popup.SetActive(false));
        Btn("EggClose", egg.popup, egg.PopupActive);
        PF.eggPrefab = egg.gameObject;
        PF.eggTr = egg.transform;

        // items that appear once bought
        var item = PF.IT;
        item.rabbit = Obj("Rabbit", field, false);
        item.rabbitIdle = Obj("rabbit_idle", item.rabbit);
        item.rabbitAttack = Obj("rabbit_attack", item.rabbit, false);
        item.cupidImage = Img("CupidImage", item.rabbit);
        item.mimicActive = Obj("MimicBox", field, false);
        var mimic = Obj("mimic_idle_1", item.mimicActive);
        item.mimicAni = mimic.AddComponent<Animator>();
        // The three methods are the mimic animation's events, listed in the order given.
        item.mimicAni.events["isStart"] = new[] { "MimicOpenSound", "MimicWaveSound", "MimicBtnTrue" };
        var mimicAni = mimic.AddComponent<ItemAni>();
        mimic.AddComponent<Image>();
        mimicAni.mimic = Wire("Mimic", mimic.AddComponent<Button>(), item.MimicGetDia);
        // Scene.Click reports the mimic as not interactable until something turns it on.
        mimicAni.mimic.interactable = false;
        item.dia = Img("MimicDia", ui, false);
        item.diaPos = PF.diaText.transform;
        item.beaverActive = Obj("Beaver", field, false);
        var beaver = Obj("beaver_dance", item.beaverActive);
        item.beaverAni = beaver.AddComponent<Animator>();
        item.beaverAni.events["isStart"] = new[] { "BeaverSound" };
        // The beaver's ItemAni holds the same mimic button as the mimic's own ItemAni.
        beaver.AddComponent<ItemAni>().mimic = mimicAni.mimic;
        item.lightActive = Obj("Light", field, false);
        item.beaverTimeText = Panel("BeaverTimeText", ui);
        item.hamsterIdle = Obj("Hamster", field, false);
        PF.DM.magicAni = item.hamsterIdle.AddComponent<Animator>();
        item.hamsterJump = Obj("HamsterJump", field, false);
        item.foodAutoActive = Obj("FoodAutoBox", field, false);
        var foodAuto = item.foodAutoActive.AddComponent<FoodAuto>();
        foodAuto.foodAutoFilled = Img("FoodAutoGage", item.foodAutoActive);
        // Each toggle keeps its button's Image. In its sprite pair, index 0 is on and index 1 is
        // off.
        PF.foodAutoOnOffImg = Btn("FoodAutoToggle", item.foodAutoActive, PF.FoodAutoOnOff).GetComponent<Image>();
        PF.foodAutoOnOffSp = new[] { Sprite("foodauto_on"), Sprite("foodauto_off") };
        item.moveOnOffBtn = Obj("MoveToggleBox", ui, false);
        PF.moveOnOffImg = Btn("MoveToggle", item.moveOnOffBtn, PF.MoveOnOff).GetComponent<Image>();
        PF.moveOnOffSp = new[] { Sprite("move_on"), Sprite("move_off") };
        item.plusOnOffBtn = Obj("PlusToggleBox", ui, false);
        PF.plusOnOffImg = Btn("PlusToggle", item.plusOnOffBtn, PF.PlusOnOff).GetComponent<Image>();
        PF.plusOnOffSp = new[] { Sprite("plus_on"), Sprite("plus_off") };

        var gage = PF.GB;
        gage.mimicPos = Obj("MimicGage", field, false);
        gage.minicBar = Img("MimicBar", gage.mimicPos);
        gage.beaverPos = Obj("BeaverGage", field, false);
        gage.beaverBar = Img("BeaverBar", gage.beaverPos);
        gage.cupidPos = Obj("CupidGage", field, false);
        gage.cupidBar = Img("CupidBar", gage.cupidPos);
        gage.mimicTr = mimic.transform;
        gage.beaverTr = beaver.transform;
        gage.cupidTr = item.rabbit.transform;
        gage.cupidOnOff = Obj("CupidToggleBox", field, false);
        PF.cupidOnOffImg = Btn("CupidToggle", gage.cupidOnOff, PF.CupidOnOff).GetComponent<Image>();
        PF.cupidOnOffSp = new[] { Sprite("cupid_on"), Sprite("cupid_off") };

        // bottom bar and panels
        var PN = PF.PN;
        PN.itemPanel = Panel("ItemPanel", ui);
        PN.dovebuyPanel = Panel("DoveBuyPanel", ui);
        PN.dogamPanel = PF.MD.dogamPanel = Panel("DogamPanel", ui);
        PN.trophyPanel = Panel("TrophyPanel", ui);
        PN.settingPanel = setting.settingPanel = Panel("SettingPanel", ui);
        PN.screenPanel = Panel("ScreenPanel", ui);
        // Tints the six bottom buttons alike and keeps their Images. Index 3 is OpenTrophy, under
        // which TrophyMark is placed further down.
        PN.BtnArr = new[]
        {
            Btn("OpenItem", ui, PN.ItemActivePanel), Btn("OpenShop", ui, PN.DovebuyActivePanel), Btn("OpenDogam", ui, PN.DogamActivePanel),
            Btn("OpenTrophy", ui, PN.TrophyActivePanel), Btn("OpenSetting", ui, PN.SettingActivePanel), Btn("OpenShare", ui, PN.ScreenActivePanel),
        }.Also(a => { foreach (var b in a) b.GetComponent<Image>().color = new Color(0.4f, 0.7f, 0.9f); }).ConvertAll(b => b.GetComponent<Image>());
        PN.backArrow = Btn("BackArrow", ui, PN.AllPanelActiveFalse).gameObject.Also(o => o.SetActive(false));
        PN.dogamPopupPanel = PF.dogamPopup = Panel("DogamPopup", ui);
        PN.couponPanel = setting.couponPanel = Panel("CouponPanel", ui);
        PN.exitPanel = Panel("ExitPanel", ui);
        Btn("ExitYes", PN.exitPanel, PN.ExitBtn);
        Btn("ExitNo", PN.exitPanel, PN.AllPanelActiveFalse);
        PN.BOLad = PF.BOLAD = Panel("BOLPanel", ui);
        Btn("BOLLink", PN.BOLad, PF.BOLLink);
        PN.reviewPanel = review.reviewPanel = Panel("ReviewPanel", ui);
        Btn("ReviewOK", review.reviewPanel, review.ReviewReward);
        PN.goodPanel = review.goodPanel = Panel("LikePanel", ui);
        Btn("LikeOK", review.goodPanel, review.GoodReWard);
        review.dia = Obj("ReviewDia", ui, false);
        review.finishPos = PF.diaText.transform;
        PN.macroPanel = Panel("MacroPanel", ui);
        PN.macroText = Txt("MacroNumber", PN.macroPanel);
        // Registered as an input, so "type MacroInput 5" fills it while the macro panel is shown.
        PN.macroInputText = inputs["MacroInput"] = Txt("MacroInput", PN.macroPanel);
        PN.macroMimicBtn = Btn("MacroOK", PN.macroPanel, PN.MacroBtn);
        speedHack.hackPanel = Panel("HackPanel", ui);
        Btn("ShareScreen", PN.screenPanel, () => share.ShareBtn(false));
        Btn("SharePicture", PN.screenPanel, () => share.ShareBtn(true));
        share.thisMat = new Material { name = "share" };

        // item panel: items, backgrounds and gold tabs
        var BG = PF.BG;
        // The item panel holds three lists. Only ItemList starts shown, and it is the scroll
        // content.
        BG.itemScroll = PN.itemPanel.AddComponent<ScrollRect>();
        BG.itemPanelAlpha = PN.itemPanel.AddComponent<Image>();
        BG.itemPanel = Rect("ItemList", PN.itemPanel);
        BG.bgPanel = Rect("BackgroundList", PN.itemPanel, false);
        BG.goldPanel = Rect("GoldList", PN.itemPanel, false);
        BG.itemScroll.content = BG.itemPanel;
        // tab is copied on each pass, so the buttons pass 0, 1 and 2. A lambda that used i itself
        // would see the loop variable after the loop ends, which is 3.
        for (int i = 0; i < 3; i++) { int tab = i; Btn("ItemTab" + i, PN.itemPanel, () => BG.PanelChange(tab)); }
        var items = BG.itemPanel.gameObject;
        // The order maps to the buttons Item0 to Item10. For example, Item0 calls DoveMaxCount and
        // Item10 calls FoodAuto.
        UnityAction[] buys = { item.DoveMaxCount, item.EatSpeed, item.FoodFull, item.FoodCreateTime, item.FoodUpgrade, item.FoodMaxCount, item.Magic, item.Cupid, item.Beaver, item.Mimic, item.FoodAuto };
        item.itemBtn = Many(11, i => Btn("Item" + i, items, buys[i]));
        item.itemText = Many(11, i => Txt("ItemText", item.itemBtn[i].gameObject));
        item.itemPriceText = Many(11, i => Txt("ItemPrice", item.itemBtn[i].gameObject));
        item.foodArr = Many(30, i => Sprite("food" + (i + 1)));
        item.moveOnOffItemBtn = Btn("ItemMove", items, item.MoveOnOff);
        item.moveOnOffText = Txt("ItemMovePrice", item.moveOnOffItemBtn.gameObject);
        item.plusOnOffItemBtn = Btn("ItemPlus", items, item.PlusOnOff);
        item.plusOnOffText = Txt("ItemPlusPrice", item.plusOnOffItemBtn.gameObject);
        var ads = PF.UA;
        // Each ad button runs AdsBtn with its own index first and then ShowRewardedAd.
        ads.BtnArr = Many(2, i => Btn("Ad" + i, items, () => ads.AdsBtn(i), ads.ShowRewardedAd));
        ads.BtnArr2 = Many(2, i => Obj("AdCover", ads.BtnArr[i].gameObject, false));
        ads.BtnText = Many(2, i => Txt("AdText", ads.BtnArr[i].gameObject));
        ads.freeText = Many(2, i => Txt("AdFreeText", ads.BtnArr2[i]));
        BG.backImage = new[] { Img("Background0", field), Img("Background1", field) };
        BG.bgSpArr_0 = Many(5, i => Sprite("bg" + i + "_0"));
        BG.bgSpArr_1 = Many(5, i => Sprite("bg" + i + "_1"));
        var bgs = BG.bgPanel.gameObject;
        Btn("BgNext", bgs, () => BG.BG_Btn(true));
        Btn("BgPrev", bgs, () => BG.BG_Btn(false));
        BG.buyBtn = Btn("BgBuy", bgs, BG.BuyBtn).gameObject;
        // Only the buy button starts shown. The select button is hidden.
        BG.selcetBtn = Btn("BgSelect", bgs, BG.SelectBtn).gameObject.Also(o => o.SetActive(false));
        BG.selectText = Txt("BgSelectText", BG.selcetBtn);
        PF.GI.lastDoveText = Txt("LastDoveText", BG.goldPanel.gameObject);

        // dove shop
        var DB = PF.DB;
        var shop = Rect("DoveBuyList", PN.dovebuyPanel).gameObject;
        DB.doveBuyPanel = shop;
        // Hidden panels DovePanel7 to DovePanel42 hold the shop rows for doves 7 to 42.
        DB.dove_Panel = Many(36, i => Obj("DovePanel" + (i + 7), shop, false));
        // Doves 1 to 6 sit directly on the shop list. Dove i+1 otherwise sits in dove_Panel[i−6];
        // for example, i=10 puts DoveBuy11 in DovePanel11. It cannot be clicked while that panel
        // is hidden.
        var doveBuy = Many(42, i => Btn("DoveBuy" + (i + 1), i < 6 ? shop : DB.dove_Panel[i - 6], () => DB.DoveCreate(i + 1)).gameObject);
        DB.dove_Text = Many(42, i => Txt("DoveBuyText", doveBuy[i]));
        DB.dove_PriceText = Many(42, i => Txt("DoveBuyPrice", doveBuy[i]));
        DB.coinText = PF.coinText;

        // dogam: doves and mutants, and their popups
        var MD = PF.MD;
        MD.RdovePanel = Rect("DogamDoves", PN.dogamPanel);
        MD.RmutantPanel = Rect("DogamMutants", PN.dogamPanel, false);
        PN.dogamPanel.AddComponent<ScrollRect>().content = MD.RdovePanel;
        Btn("DogamDoves", PN.dogamPanel, () => MD.PanelChange(true));
        Btn("DogamMutants", PN.dogamPanel, () => MD.PanelChange(false));
        // Each dogam entry starts with raycastTarget false, so Scene.Click answers "not shown" and
        // the buttons command leaves the entry out until something sets it true.
        PF.dogamBackImage = Many(42, i => Btn("Dogam" + (i + 1), MD.RdovePanel.gameObject, () => PF.DogamPopup(i + 1)).GetComponent<Image>().Also(b => b.raycastTarget = false));
        PF.dogamImage = Many(42, i => Img("DogamImage", PF.dogamBackImage[i].gameObject, false));
        PF.dogamText = Many(42, i => Txt("DogamText", PF.dogamBackImage[i].gameObject).Also(t => t.text = "?"));
        PF.dogamPopupImage = Many(42, i => Obj("DogamPopupImage" + (i + 1), PF.dogamPopup, false));
        PF.dogamPopupNameText = Txt("DogamPopupName", PF.dogamPopup);
        PF.dogamPopupExText = Txt("DogamPopupEx", PF.dogamPopup);
        PF.dogamPopupCoinText = Txt("DogamPopupCoin", PF.dogamPopup);
        Btn("DogamClose", PF.dogamPopup, PF.DogamPanelActive);
        MD.dogamBackImage = Many(42, i => Btn("Mutant" + (i + 1), MD.RmutantPanel.gameObject, () => MD.DogamPopup(i + 1)).GetComponent<Image>().Also(b => b.raycastTarget = false));
        MD.dogamImage = Many(42, i => Img("MutantImage", MD.dogamBackImage[i].gameObject, false));
        MD.dogamText = Many(42, i => Txt("MutantText", MD.dogamBackImage[i].gameObject).Also(t => t.text = "?"));
        MD.mutantDogamPopup = Panel("MutantPopup", ui);
        MD.mutantDogamPopupImage = Many(42, i => Obj("MutantPopupImage" + (i + 1), MD.mutantDogamPopup, false));
        MD.mutantDogamPopupNameText = Txt("MutantPopupName", MD.mutantDogamPopup);
        MD.mutantDogamPopupExText = Txt("MutantPopupEx", MD.mutantDogamPopup);
        MD.mutantDogamPopupAbilityText = Txt("MutantPopupAbility", MD.mutantDogamPopup);
        MD.mutantChangeBtnText = Txt("MutantChangeText", Btn("MutantChange", MD.mutantDogamPopup, MD.DoveChangeBtn).gameObject);
        Btn("MutantClose", MD.mutantDogamPopup, MD.DogamPanelActive);

        // trophies
        var TP = PF.TP;
        // Indexes 4 and 6 have no claim. Those trophy buttons get no listener and are made
        // non-interactable.
        UnityAction[] claims = { TP.NewDoveBtn, TP.FoodCountBtn, TP.MoneyBtn, TP.MixBtn, null, TP.DanceBtn, null, TP.CupidBtn, TP.MimicBtn, TP.EggBtn };
        TP.troBtnActive = Many(10, i => claims[i] == null ? Btn("Trophy" + i, PN.trophyPanel).Also(b => b.interactable = false) : Btn("Trophy" + i, PN.trophyPanel, claims[i]));
        TP.troBtnActive2 = Many(10, i => Obj("TrophyLock", TP.troBtnActive[i].gameObject));
        TP.troText = Many(10, i => Txt("TrophyText", TP.troBtnActive[i].gameObject));
        TP.troCountText = Many(10, i => Txt("TrophyCount", TP.troBtnActive[i].gameObject));
        TP.troBar = Many(10, i => Rect("TrophyBar", TP.troBtnActive[i].gameObject));
        TP.diaStartPos = Many(11, i => Obj("TrophyDiaStart" + i, ui).transform);
        TP.diaFinishPos = PF.diaText.transform;
        TP.dia = Many(5, i => Obj("TrophyDia", ui, false));
        TP.mark = Obj("TrophyMark", PN.BtnArr[3].gameObject);

        // settings
        var SM = PF.SM;
        // The music source sits on the SoundManager object and starts out playing bgm.
        // Program.Show finds it there with GetComponent.
        SM.gameObject.AddComponent<AudioSource>().Also(a => { a.clip = SM.BG = new AudioClip { name = "bgm" }; a.isPlaying = true; });
        SM.SFXAS = Add<AudioSource>("SFX");
        SM.beaver = new AudioClip { name = "beaver" };
        SM.beaverNEWBGM = new AudioClip { name = "beaver_new" };
        SM.beaverText = new AudioClip { name = "beaver_text" };
        SM.smoke = new AudioClip { name = "smoke" };
        SM.cupid = new AudioClip { name = "cupid" };
        SM.cushion = new AudioClip { name = "cushion" };
        SM.dia = new AudioClip { name = "dia" };
        SM.mimicOpen = new AudioClip { name = "mimic_open" };
        SM.mimicWave = new AudioClip { name = "mimic_wave" };
        SM.egg = new AudioClip { name = "egg" };
        SM.btn = new AudioClip { name = "button" };
        SM.buyBtn = new AudioClip { name = "buy" };
        var settings = setting.settingPanel;
        setting.btnColorArr = new Color[2];
        // A press runs the sound manager's toggle first and then the colour change.
        setting.colorBGM = Btn("BGM", settings, SM.BGMBtn, setting.ColorBGM).GetComponent<Image>().Also(i => i.color = new Color(0.9f, 0.6f, 0.3f));
        setting.colorSFX = Btn("SFX", settings, SM.SFXBtn, setting.ColorSFX).GetComponent<Image>().Also(i => i.color = new Color(0.3f, 0.7f, 0.9f));
        setting.creditPanel = Panel("CreditPanel", ui);
        Btn("Credit", settings, () => setting.CreditExitBtn(true));
        Btn("CreditClose", setting.creditPanel, () => setting.CreditExitBtn(false));
        Btn("Coupon", settings, setting.CouponPanelBtn);
        // Only reachable by the type command while the coupon panel is shown.
        setting.cp_inputText = inputs["CouponInput"] = Txt("CouponInput", setting.couponPanel);
        setting.cp_resultText = Txt("CouponResult", setting.couponPanel);
        Btn("CouponOK", setting.couponPanel, setting.CouponOKBtn);
        setting.lowImage = Btn("Low", settings, setting.LowOnOff).GetComponent<Image>();
        // The order here is off then on, the opposite of the on/off pairs above.
        setting.lowSprite = new[] { Sprite("low_off"), Sprite("low_on") };
        Btn("Cafe", settings, setting.CafeLink);
        Btn("Facebook", settings, setting.FacebookLink);
        // These two buttons only show their panels and run no behaviour method.
        Btn("Review", settings, () => review.reviewPanel.SetActive(true));
        Btn("Like", settings, () => review.goodPanel.SetActive(true));
        Btn("Exit", settings, PN.SettingExitBtn);
    }
}

static class Building
{
    /// <summary>
    /// Runs act on the value and returns the value, so setup can chain inside an expression.
    /// </summary>
    public static T Also<T>(this T value, Action<T> act)
    {
        act(value);
        return value;
    }

    /// <summary>
    /// Array.ConvertAll as an extension, so it can follow an array initializer in a chain.
    /// </summary>
    public static TOut[] ConvertAll<TIn, TOut>(this TIn[] items, Converter<TIn, TOut> convert) => Array.ConvertAll(items, convert);
}
