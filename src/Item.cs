/*
 * Runs the in-game shop: each upgrade has a price table and a value table, and its level is saved
 * in ObscuredPrefs under the enum member's name plus "PRICE". Awake builds every table, refreshes
 * every shop label and starts the cupid, beaver and mimic timers, so the tables must exist before
 * any other method runs. A purchase method checks the saved COIN or DIA balance and spends it
 * through the Prefs component, raises the level and saves. It then redraws that item's label. The
 * cupid and beaver coroutines and the mimic Invoke chain read the saved levels again on each
 * cycle, so a purchase takes effect from the next cycle.
 */
using System;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Upgrades follow one table rule: price[i] is the cost of going from level i to level i+1, and
/// arr[i] is the effect at level i. Each arr table therefore has one more entry than its price
/// table, and level == price.Length is the maximum.
/// </summary>
public class Item : MonoBehaviour
{
    /// <summary>
    /// Member order is used as the index into itemBtn, itemText and itemPriceText, and ToString()
    /// of a member forms the save key, such as "cupidPRICE". Reordering the members changes which
    /// UI slot each item uses, and renaming one changes its save key.
    /// </summary>
    public enum ItemName
    {
        doveMaxCount,
        eatSpeed,
        foodFull,
        foodTime,
        foodUpgrade,
        foodMaxCount,
        magic,
        cupid,
        beaver,
        mimic,
        foodAuto
    }

    /// <summary>
    /// Indexed by (int)ItemName, so the inspector order of these arrays must match the enum.
    /// </summary>
    public Button[] itemBtn;
    public Text[] itemText;
    public Text[] itemPriceText;
    /// <summary>
    /// Every image here shows the same food sprite, foodArr[FOODUPGRADE - 1], which FoodUpgradeText
    /// sets.
    /// </summary>
    public Image[] foodUpgradeImg;

    public Sprite[] foodArr;

    public Image cupidImage;
    public GameObject rabbit;
    public GameObject rabbitIdle;
    public GameObject rabbitAttack;

    public GameObject mimicActive;
    public Animator mimicAni;
    public Image dia;
    public Transform diaPos;
    /// <summary>
    /// Resting position of the diamond image, captured in Start; DiaActive moves the image back
    /// here after each fly-out tween.
    /// </summary>
    private Vector3 dia1stPos;

    public GameObject beaverActive;
    public GameObject lightActive;
    public Animator beaverAni;
    public GameObject beaverTimeText;

    public GameObject hamsterIdle;
    public GameObject hamsterJump;

    public GameObject moveOnOffBtn;
    public Button moveOnOffItemBtn;
    public Text moveOnOffText;

    public GameObject plusOnOffBtn;
    public Button plusOnOffItemBtn;
    public Text plusOnOffText;

    public GameObject foodAutoActive;

    /// <summary>
    /// Shared game-state component; coin and diamond changes, sound (SM), food (FD), board (GB),
    /// trophies (TP) and the macro check (PN) all go through it.
    /// </summary>
    private Prefs PF;

    private void Awake()
    {
        // Needs a scene object named "PlayerPrefs" that carries a Prefs component; otherwise every
        // later PF call fails.
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();

        //비둘기 사는거 개수
        priceDoveCount = new ObscuredLong[37]
        {
            160, 320, 480, 640, 960
            , 1440, 2080, 3040, 4480, 6560
            , 9600, 14080, 20640, 30240, 44320
            , 64960, 95200, 139520, 204480, 299680
            , 439200, 643680, 943360, 1382560, 2026240
            , 2969600, 4352160, 6378400, 9348000, 13700160
            , 20078560, 29426560, 43126720, 63205280, 92631840
            , 135758560, 198963840
        };
        // Dove cap per level, starting at the default 5. Example: level 0 costs priceDoveCount[0]
        // = 160 and sets the cap to arrDoveCount[1] = 6.
        arrDoveCount = new ObscuredInt[38]
        {
            5, 6, 7, 8, 9, 10, 11, 12, 13, 14,
            15, 16, 17, 18, 19, 20, 21, 22, 23, 24,
            25, 26, 27, 28, 29, 30, 31, 32, 33, 34,
            35, 36, 37, 38, 39, 40, 41, 42
        };

        priceEatSpeed = new ObscuredLong[20]
        {
            100, 300, 480, 936, 1699,
            3162, 5833, 10795, 19954, 36899,
            68225, 126150, 233250, 431280, 797437,
            1474462, 2726280, 5040892, 9320607, 17233799
        };
        // Peck interval in seconds per level, from 3.0 at level 0 down to 1.0 at the top level,
        // 20.
        arrEatSpeed = new ObscuredFloat[21]
        {
            3.0f, 2.9f, 2.8f, 2.7f, 2.6f, 2.5f, 2.4f, 2.3f, 2.2f, 2.1f,
            2.0f, 1.9f, 1.8f, 1.7f, 1.6f, 1.5f, 1.4f, 1.3f, 1.2f, 1.1f,
            1.0f
        };

        priceFoodTime = new ObscuredLong[25]
        {
            100, 300, 400, 700, 1100,
            1900, 3000, 4900, 7900, 12800,
            20700, 33500, 54200, 87700, 141900,
            229600, 371500, 601100, 972600, 1573700,
            2546300, 4120000, 6666300, 10786300, 17452600
        };
        // Food spawn interval per level. The price table has 25 entries, so the highest reachable
        // level, 25, gives arrFoodTime[25] = 2.0 seconds.
        arrFoodTime = new ObscuredFloat[31]
        {
            7.0f, 6.8f, 6.6f, 6.4f, 6.2f, 6.0f, 5.8f, 5.6f, 5.4f, 5.2f,
            5.0f, 4.8f, 4.6f, 4.4f, 4.2f, 4.0f, 3.8f, 3.6f, 3.4f, 3.2f,
            3.0f, 2.8f, 2.6f, 2.4f, 2.2f, 2.0f, 1.8f, 1.6f, 1.4f, 1.2f,
            1.0f
        };

        //배고픔 업 비용
        priceFoodUpgrade = new ObscuredLong[29]
        {
            1200, 3800, 12000, 37800, 119000, 374600
            , 1179200, 3712000, 11685000, 36783200, 95636320, 248654432, 646501523, 1680903960, 4370350297
            , 11362910772, 18180657235, 29089051576, 46542482521, 65159475530, 91223265742, 127712572040, 178797600856, 250316641198, 350443297677
            , 490620616748, 686868863447, 961616408826, 999999999999
        };
        // Food tier per level; FoodUpgradeText subtracts 1 from the tier to index foodArr, so
        // foodArr needs at least as many sprites as the highest tier reached.
        arrFoodUpgrade = new ObscuredInt[30]
        {
            1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28,
            29, 30
        };

        //먹이통 사는 비용
        priceFoodMaxCount = new ObscuredLong[20]
        {
            500, 1200, 2380, 5012, 10348, 21505,
            44595, 92540, 191990, 398344,
            826469, 1714739, 3557692, 7381404, 15314735,
            31774595, 65925062, 136779520, 283786416, 588792312
        };
        arrFoodMaxCount = new ObscuredInt[21]
        {
            5, 6, 7, 8, 9, 10,
            11, 12, 13, 14, 15, 16,
            17, 18, 19, 20, 21, 22,
            23, 24, 25
        };

        // The five diamond items (magic, cupid, beaver, mimic, auto food) share this shape: 16 int
        // prices from 50 to 200 and 17 effect values.
        priceMagic = new ObscuredInt[16]
        {
            50, 60, 70, 80, 90, 100,
            110, 120, 130, 140, 150, 160,
            170, 180, 190, 200
        };
        // Merge chance in percent; levels 0 and 1 both read 10.
        arrMagic = new ObscuredInt[17]
        {
            10, 10, 12, 14, 16, 18, 20, 22, 24, 26, 28, 30, 32, 34, 36, 38, 40
        };

        //큐피드
        priceCupid = new ObscuredInt[16]
        {
            50, 60, 70, 80, 90, 100,
            110, 120, 130, 140, 150, 160,
            170, 180, 190, 200
        };
        arrCupid = new ObscuredInt[17]
        {
            30, 30, 29, 28, 27, 26, 25, 24, 23, 22, 21, 20, 19, 18, 17, 16, 15
        };
        //비버
        priceBeaver = new ObscuredInt[16]
        {
            50, 60, 70, 80, 90, 100,
            110, 120, 130, 140, 150, 160,
            170, 180, 190, 200
        };
        arrBeaver = new ObscuredInt[17]
        {
            200, 200, 190, 180, 170, 160, 150, 140, 130, 120, 110, 100, 90, 80, 70, 60, 50
        };
        //미믹
        priceMimic = new ObscuredInt[16]
        {
            50, 60, 70, 80, 90, 100,
            110, 120, 130, 140, 150, 160,
            170, 180, 190, 200
        };
        arrMimic = new ObscuredInt[17]
        {
            300, 300, 290, 280, 270, 260, 250, 240, 230, 220, 210, 200, 190, 180, 170, 160, 150
        };

        //오토먹이
        priceFoodAuto = new ObscuredInt[16]
        {
            50, 60, 70, 80, 90, 100,
            110, 120, 130, 140, 150, 160,
            170, 180, 190, 200
        };
        arrFoodAuto = new ObscuredFloat[17]
        {
            30f, 30f, 29f, 28f, 27f, 26f, 25f, 24f, 23f, 22f, 21f, 20f, 19f, 18f, 17f, 16f, 15f
        };

        //출력
        DoveMaxCountText();
        // Each label method reads its saved level and indexes the tables built above, so these
        // calls must stay after the table setup.
        EatSpeedText();
        FoodTimeText();
        FoodUpgradeText();
        FoodMaxCountText();
        MagicText();
        CupidText();
        BeaverText();
        MimicText();
        MoveOnOffText();
        PlusOnOffText();
        FoodAutoText();

        // Both coroutines run for the object's whole life, even at level 0; they only wait and do
        // nothing until the item is bought.
        StartCoroutine(DoveCupid());

        StartCoroutine(BeaverCoroutine());

        // Starts the first mimic countdown when a mimic level is already saved; later countdowns
        // are started from MimicGetDia.
        MimicCreate();

        // One-time coin grant keyed on the food upgrade level: the flag defaults to true and is
        // cleared before any coins are added, so this block runs once per save.
        if (ObscuredPrefs.GetBool("FOODUPGRADEREFUND", true))
        {
            ObscuredInt itemPrice =
                ObscuredPrefs.GetInt(ItemName.foodUpgrade + "PRICE");
            ObscuredPrefs.SetBool("FOODUPGRADEREFUND", false);

            // The grants stack by level: level 17 receives 11362910772, level 18 receives that
            // plus 47724225241, and level 19 receives all three amounts. Below 17 nothing is
            // added, but the coin display is still refreshed and the flag saved.
            if (itemPrice >= 17)
            {
                PF.CountPlusLong("COIN", 11362910772);
                if (itemPrice >= 18)
                {
                    PF.CountPlusLong("COIN", 47724225241);
                    if (itemPrice == 19)
                    {
                        PF.CountPlusLong("COIN", 153172037203);
                    }
                }
            }

            PF.CoinCreate();
            ObscuredPrefs.Save();
        }
    }

    private void Start()
    {
        // Done in Start rather than Awake so the stored position is the one after scene setup.
        dia1stPos = dia.transform.position;
    }

    //비둘기 최대치 증가
    private ObscuredLong[] priceDoveCount;
    private ObscuredInt[] arrDoveCount;

    /// <summary>
    /// Purchase button handler. It relies on the button being disabled at max level, because
    /// priceDoveCount[itemPrice] with itemPrice equal to the table length would index past the end.
    /// </summary>
    public void DoveMaxCount()
    {
        ObscuredInt itemPrice =
            ObscuredPrefs.GetInt(ItemName.doveMaxCount + "PRICE");
        ObscuredLong coin = ObscuredPrefs.GetLong("COIN");

        // Coins are read straight from prefs here, while the subtraction goes through
        // PF.CountSubLong.
        if (coin >= priceDoveCount[itemPrice])
        {
            PF.CountSubLong("COIN", priceDoveCount[itemPrice]);
            PF.CoinCreate();

            // The level is raised before the lookup, so the stored cap is the value for the new
            // level. Example: level 2 to 3 stores arrDoveCount[3] = 8.
            itemPrice++;
            ObscuredPrefs.SetInt("DOVEMAXCOUNT", arrDoveCount[itemPrice]);


            ObscuredPrefs.SetInt(ItemName.doveMaxCount + "PRICE", itemPrice);
            ObscuredPrefs.Save();

            DoveMaxCountText();
            PF.DoveCountText();
            PF.SM.BuyBTN();
        }
        else
        {
            StartCoroutine(PF.CoinFail());
        }
    }

    /// <summary>
    /// Shows the current cap and either the next cap with its price or the max-level text with the
    /// button disabled.
    /// </summary>
    private void DoveMaxCountText()
    {
        ObscuredInt doveMaxCount =
            ObscuredPrefs.GetInt("DOVEMAXCOUNT", 5);
        ObscuredInt itemPrice =
            ObscuredPrefs.GetInt(ItemName.doveMaxCount + "PRICE");
        // Max level is reached when the level equals the price table length (37 here).
        // arrDoveCount[itemPrice + 1] in the other branch is therefore always in range.
        if (itemPrice >= priceDoveCount.Length)
        {
            itemBtn[(int)ItemName.doveMaxCount].interactable = false;
            itemText[(int)ItemName.doveMaxCount].text = "<size=45>둘기 최대치 증가</size>\n" + doveMaxCount + "\n최대 개체 수가 증가한다.";
            itemPriceText[(int)ItemName.doveMaxCount].text = "최고레벨";
        }
        else
        {
            itemText[(int)ItemName.doveMaxCount].text = "<size=45>둘기 최대치 증가</size>\n" + doveMaxCount + " -> " +
                               arrDoveCount[itemPrice + 1] + "\n최대 개체 수가 증가한다.";
            itemPriceText[(int)ItemName.doveMaxCount].text = priceDoveCount[itemPrice].ToString("n0");
        }
    }

    //먹이 먹는 속도
    private ObscuredLong[] priceEatSpeed;
    private ObscuredFloat[] arrEatSpeed;

    /// <summary>
    /// Same purchase flow as DoveMaxCount, storing the new peck interval under "EATSPEED" and
    /// refreshing the rate display through PF.SecondText.
    /// </summary>
    public void EatSpeed()
    {
        ObscuredInt itemPrice =
            ObscuredPrefs.GetInt(ItemName.eatSpeed + "PRICE");
        ObscuredLong coin = ObscuredPrefs.GetLong("COIN");

        if (coin >= priceEatSpeed[itemPrice])
        {
            PF.CountSubLong("COIN", priceEatSpeed[itemPrice]);
            PF.CoinCreate();

            itemPrice++;
            
            ObscuredPrefs.SetFloat("EATSPEED", arrEatSpeed[itemPrice]);
            ObscuredPrefs.SetInt(ItemName.eatSpeed + "PRICE", itemPrice);
            ObscuredPrefs.Save();
            
            EatSpeedText();
            PF.SecondText();
            PF.SM.BuyBTN();
        }
        else
        {
            StartCoroutine(PF.CoinFail());
        }
    }

    private void EatSpeedText()
    {
        // Pushes the saved interval into PF.eatSpeed, except during beaver time. BeaverCoroutine
        // sets eatSpeed to 0.1 then and restores it itself, so an upgrade bought mid-beaver does
        // not cut the boost short.
        ObscuredFloat eatSpeed = ObscuredPrefs.GetFloat("EATSPEED", 3.0f);
        if (!PF.beaverHamster) PF.eatSpeed = eatSpeed;
        ObscuredInt itemPrice =
            ObscuredPrefs.GetInt(ItemName.eatSpeed + "PRICE");
        // Interval values are printed with one decimal, for example "3.0초 -> 2.9초" at level 0.
        if (itemPrice >= priceEatSpeed.Length)
        {
            itemBtn[(int)ItemName.eatSpeed].interactable = false;
            itemText[(int)ItemName.eatSpeed].text = "<size=45>쪼는 시간 감소</size>\n" + eatSpeed.ToString("0.0") + "초" +
                               "\n더 자주 쪼아댄다.";
            itemPriceText[(int)ItemName.eatSpeed].text = "최고레벨";
        }
        else
        {
           
            itemText[(int)ItemName.eatSpeed].text = "<size=45>쪼는 시간 감소</size>\n" + eatSpeed.ToString("0.0") + "초" + " -> " +
                               arrEatSpeed[itemPrice + 1].ToString("0.0") +
                               "초" + "\n더 자주 쪼아댄다.";
            itemPriceText[(int)ItemName.eatSpeed].text = priceEatSpeed[itemPrice].ToString("n0");
        }
    }


    //먹이만땅
    public void FoodFull()
    {
        // Spends one diamond to fill the food count to its current maximum.
        ObscuredInt foodCount = ObscuredPrefs.GetInt("FOODCOUNT");
        ObscuredInt foodMaxCount =
            ObscuredPrefs.GetInt("FOODMAXCOUNT", 5);

        // This local count of diamonds hides the dia Image field for the rest of the method.
        ObscuredInt dia = ObscuredPrefs.GetInt("DIA");

        if (dia >= 1)
        {
            // When food is already full, the press does nothing: no diamond is spent and no
            // failure message is shown.
            if (foodCount < foodMaxCount)
            {
                PF.CountSub("DIA", 1);
                ObscuredPrefs.SetInt("FOODCOUNT", foodMaxCount);
                ObscuredPrefs.Save();

                PF.FoodCreate();
                PF.DiaCreate();
                PF.FD.FoodReset();
                PF.SM.BuyBTN();
            }
        }
        else
        {
            StartCoroutine(PF.DiaFail());
        }
    }

    //먹이 생성속도
    private ObscuredLong[] priceFoodTime;
    private ObscuredFloat[] arrFoodTime;

    /// <summary>
    /// Same purchase flow, storing the new spawn interval under "FOODTIME".
    /// </summary>
    public void FoodCreateTime()
    {
        ObscuredInt itemPrice =
            ObscuredPrefs.GetInt(ItemName.foodTime + "PRICE");
        ObscuredLong coin = ObscuredPrefs.GetLong("COIN");

        if (coin >= priceFoodTime[itemPrice])
        {
            PF.CountSubLong("COIN", priceFoodTime[itemPrice]);
            PF.CoinCreate();

            itemPrice++;

            ObscuredPrefs.SetFloat("FOODTIME", arrFoodTime[itemPrice]);
            ObscuredPrefs.SetInt(ItemName.foodTime + "PRICE", itemPrice);
            ObscuredPrefs.Save();
            FoodTimeText();
            // FD.FoodReset is called so the food spawner picks up the new interval.
            PF.FD.FoodReset();
            PF.SM.BuyBTN();
        }
        else
        {
            StartCoroutine(PF.CoinFail());
        }
    }

    private void FoodTimeText()
    {
        ObscuredFloat foodTime =
            ObscuredPrefs.GetFloat("FOODTIME", 7.0f);
        ObscuredInt itemPrice =
            ObscuredPrefs.GetInt(ItemName.foodTime + "PRICE");
        if (itemPrice >= priceFoodTime.Length)
        {
            itemBtn[(int)ItemName.foodTime].interactable = false;
            itemText[(int)ItemName.foodTime].text = "<size=45>먹이 생성 시간 감소</size>\n" + foodTime.ToString("0.0") + "초" +
                               "\n더 빠르게 먹이가 생성된다.";
            itemPriceText[(int)ItemName.foodTime].text = "최고레벨";
        }
        else
        {
            itemText[(int)ItemName.foodTime].text = "<size=45>먹이 생성 시간 감소</size>\n" + foodTime.ToString("0.0") + "초" + "-> " +
                               arrFoodTime[itemPrice + 1].ToString("0.0") + "초" + "\n더 빠르게 먹이가 생성된다.";
            itemPriceText[(int)ItemName.foodTime].text = priceFoodTime[itemPrice].ToString("n0");
        }
    }


    //비둘기 단계 증가
    private ObscuredLong[] priceFoodUpgrade;
    private ObscuredInt[] arrFoodUpgrade;

    /// <summary>
    /// Raises the food tier that sets which doves appear; there is no separate refresh call beyond
    /// the label, which also swaps the food sprites.
    /// </summary>
    public void FoodUpgrade()
    {
        ObscuredInt itemPrice =
            ObscuredPrefs.GetInt(ItemName.foodUpgrade + "PRICE");
        ObscuredLong coin = ObscuredPrefs.GetLong("COIN");

        if (coin >= priceFoodUpgrade[itemPrice])
        {
            PF.CountSubLong("COIN", priceFoodUpgrade[itemPrice]);
            PF.CoinCreate();
            itemPrice++;

            ObscuredPrefs.SetInt("FOODUPGRADE", arrFoodUpgrade[itemPrice]);

            ObscuredPrefs.SetInt(ItemName.foodUpgrade + "PRICE", itemPrice);


            ObscuredPrefs.Save();

            FoodUpgradeText();
            PF.SM.BuyBTN();
        }
        else
        {
            StartCoroutine(PF.CoinFail());
        }
    }

    /// <summary>
    /// Prefs default to tier 1, so a new save shows foodArr[0].
    /// </summary>
    private void FoodUpgradeText()
    {
        ObscuredInt foodUpgrade =
            ObscuredPrefs.GetInt("FOODUPGRADE", 1);
        ObscuredInt itemPrice =
            ObscuredPrefs.GetInt(ItemName.foodUpgrade + "PRICE");

        for (int i = 0; i < foodUpgradeImg.Length; i++)
        {
            foodUpgradeImg[i].sprite = foodArr[foodUpgrade - 1];
        }

        if (itemPrice >= priceFoodUpgrade.Length)
        {
            itemBtn[(int)ItemName.foodUpgrade].interactable = false;
            itemText[(int)ItemName.foodUpgrade].text = "<size=45>먹이 업그레이드</size>\n" + foodUpgrade +
                               "\n더 좋은 비둘기가 나타난다";
            itemPriceText[(int)ItemName.foodUpgrade].text = "최고레벨";
        }
        else
        {
            itemText[(int)ItemName.foodUpgrade].text = "<size=45>먹이 업그레이드</size>\n" + foodUpgrade +
                               " -> " + arrFoodUpgrade[itemPrice + 1] + "\n더 좋은 비둘기가 나타난다";
            itemPriceText[(int)ItemName.foodUpgrade].text = priceFoodUpgrade[itemPrice].ToString("n0");
        }
    }


    //최대치 증가
    private ObscuredLong[] priceFoodMaxCount;
    private ObscuredInt[] arrFoodMaxCount;

    /// <summary>
    /// Raises the food capacity under "FOODMAXCOUNT"; FoodFull reads this same key to know how far
    /// to fill.
    /// </summary>
    public void FoodMaxCount()
    {
        ObscuredInt itemPrice =
            ObscuredPrefs.GetInt(ItemName.foodMaxCount + "PRICE");
        ObscuredLong coin = ObscuredPrefs.GetLong("COIN");

        if (coin >= priceFoodMaxCount[itemPrice])
        {
            PF.CountSubLong("COIN", priceFoodMaxCount[itemPrice]);
            PF.CoinCreate();
            itemPrice++;

            ObscuredPrefs.SetInt("FOODMAXCOUNT", arrFoodMaxCount[itemPrice]);

            ObscuredPrefs.SetInt(ItemName.foodMaxCount + "PRICE", itemPrice);
            ObscuredPrefs.Save();

            FoodMaxCountText();
            // Food display and spawner are refreshed so the new capacity shows at once.
            PF.FoodCreate();
            PF.FD.FoodReset();
            PF.SM.BuyBTN();
        }
        else
        {
            StartCoroutine(PF.CoinFail());
        }
    }

    private void FoodMaxCountText()
    {
        ObscuredInt foodMaxCount =
            ObscuredPrefs.GetInt("FOODMAXCOUNT", 5);
        ObscuredInt itemPrice =
            ObscuredPrefs.GetInt(ItemName.foodMaxCount + "PRICE");
        if (itemPrice >= priceFoodMaxCount.Length)
        {
            itemBtn[(int)ItemName.foodMaxCount].interactable = false;
            itemText[(int)ItemName.foodMaxCount].text =
                "<size=45>먹이 최대치 증가</size>\n" + foodMaxCount + " \n더 많은 먹이를 모을 수 있다.";
            itemPriceText[(int)ItemName.foodMaxCount].text = "최고레벨";
        }
        else
        {
            itemText[(int)ItemName.foodMaxCount].text = "<size=45>먹이 최대치 증가</size>\n" + foodMaxCount + " -> " +
                               arrFoodMaxCount[itemPrice + 1] + "\n더 많은 먹이를 모을 수 있다.";
            itemPriceText[(int)ItemName.foodMaxCount].text = priceFoodMaxCount[itemPrice].ToString("n0");
        }
    }

    //매직
    private ObscuredInt[] priceMagic;
    private ObscuredInt[] arrMagic;

    /// <summary>
    /// Diamond-priced upgrade; the first purchase also turns on the "ISFIREDOVE" flag, and each
    /// purchase stores the new percentage under "FIREDOVEPRECENT".
    /// </summary>
    public void Magic()
    {
        ObscuredInt itemPrice =
            ObscuredPrefs.GetInt(ItemName.magic + "PRICE");
        ObscuredInt dia =
            ObscuredPrefs.GetInt("DIA");

        if (dia >= priceMagic[itemPrice])
        {
            PF.CountSub("DIA", priceMagic[itemPrice]);
            PF.DiaCreate();
            itemPrice++;

            ObscuredPrefs.SetBool("ISFIREDOVE", true);
            ObscuredPrefs.SetInt("FIREDOVEPRECENT", arrMagic[itemPrice]);
            

            ObscuredPrefs.SetInt(ItemName.magic + "PRICE", itemPrice);
            ObscuredPrefs.Save();

            MagicText();
            PF.SM.BuyBTN();
        }
        else
        {
            StartCoroutine(PF.DiaFail());
        }
    }

    /// <summary>
    /// Three states: max level (button disabled, early return so the price label keeps the
    /// max-level text), level 0 (intro text, no hamster), and any bought level (hamster shown with
    /// current and next percentage).
    /// </summary>
    private void MagicText()
    {
        ObscuredInt itemPrice =
            ObscuredPrefs.GetInt(ItemName.magic + "PRICE");

        // At level 16, arrMagic[16] = 40 is still in range because the effect table is one entry
        // longer than the price table.
        if (priceMagic.Length <= itemPrice)
        {
            hamsterIdle.SetActive(true);
            itemBtn[(int)ItemName.magic].interactable = false;
            itemText[(int)ItemName.magic].text = "<size=45>햄스터 매직</size>\n" + arrMagic[itemPrice] +
                               "%" + "\n<size=35>2단계 합체할 확률이 늘어난다.</size>";
            itemPriceText[(int)ItemName.magic].text = "최고레벨";
            return;
        }
        else if (itemPrice <= 0)
        {
            // Level 0 shows arrMagic[0] = 10 percent.
            itemText[(int)ItemName.magic].text = "<size=45>햄스터 매직</size>\n" + arrMagic[itemPrice] +
                               "%" + "\n<size=35>확률로 합칠때 2단계 상승</size>";
        }
        else if (itemPrice >= 0)
        {
            // Reached only for levels 1 to 15; the >= 0 test is always true once the first two
            // branches fail.
            hamsterIdle.SetActive(true);
           
            itemText[(int)ItemName.magic].text = "<size=45>햄스터 매직</size>\n" + arrMagic[itemPrice] +
                               "% -> " + arrMagic[itemPrice + 1] + "%" + "\n<size=35>2단계 합체할 확률이 늘어난다.</size>";
        }

        itemPriceText[(int)ItemName.magic].text = priceMagic[itemPrice].ToString("n0");
    }

    //큐피드
    private ObscuredInt[] priceCupid;
    private ObscuredInt[] arrCupid;

    /// <summary>
    /// Saves only the level; DoveCupid reads it at the start of each cycle to pick the interval.
    /// </summary>
    public void Cupid()
    {
        ObscuredInt itemPrice =
            ObscuredPrefs.GetInt(ItemName.cupid + "PRICE");
        ObscuredInt dia =
            ObscuredPrefs.GetInt("DIA");

        if (dia >= priceCupid[itemPrice])
        {
            PF.CountSub("DIA", priceCupid[itemPrice]);
            PF.DiaCreate();
            itemPrice++;

            ObscuredPrefs.SetInt(ItemName.cupid + "PRICE", itemPrice);
            ObscuredPrefs.Save();

            CupidText();
            PF.SM.BuyBTN();
        }
        else
        {
            StartCoroutine(PF.DiaFail());
        }
    }

    /// <summary>
    /// Any bought level, including max, shows the rabbit and the cupid board objects. Level 0 keeps
    /// them hidden and shows a fixed 30-second intro text.
    /// </summary>
    private void CupidText()
    {
        ObscuredInt itemPrice = ObscuredPrefs.GetInt(ItemName.cupid + "PRICE");

        if (priceCupid.Length <= itemPrice)
        {
            rabbit.SetActive(true);
            PF.GB.cupidPos.SetActive(true);
            PF.GB.cupidOnOff.SetActive(true);

            itemBtn[(int)ItemName.cupid].interactable = false;
            itemText[(int)ItemName.cupid].text = "<size=45>큐피트의 화살</size>\n" + arrCupid[itemPrice] + "초"
                               + "\n더 빠르게 자동으로 합친다.";
            itemPriceText[(int)ItemName.cupid].text = "최고레벨";
            return;
        }
        else if (itemPrice <= 0)
        {
            itemText[(int)ItemName.cupid].text = "<size=45>큐피트의 화살</size>\n30초 마다\n자동으로 합친다.";
        }
        else if (itemPrice >= 0)
        {
            rabbit.SetActive(true);
            PF.GB.cupidPos.SetActive(true);
            PF.GB.cupidOnOff.SetActive(true);
            itemText[(int)ItemName.cupid].text = "<size=45>큐피트의 화살</size>\n" + arrCupid[itemPrice] + "초" + " -> " +
                               arrCupid[itemPrice + 1] + "초"
                               + "\n더 빠르게 자동으로 합친다.";
        }

        itemPriceText[(int)ItemName.cupid].text = priceCupid[itemPrice].ToString("n0");
    }

    /// <summary>
    /// Endless auto-merge loop. Each cycle waits the level's interval, then, if cupid is owned,
    /// asks PF for the dove list and plays the rabbit attack when PF flags a merge.
    /// </summary>
    private IEnumerator DoveCupid()
    {
        while (true)
        {
            ObscuredInt price = ObscuredPrefs.GetInt(ItemName.cupid + "PRICE");
            // Example: at level 3 the wait is 28 - PF.cupidMinus - PF.allCoolTime seconds;
            // GB.cupidTime is started with the same value as the visible countdown.
            ObscuredInt cupidTime = arrCupid[price] - PF.cupidMinus - PF.allCoolTime;
            StartCoroutine(PF.GB.cupidTime(cupidTime));
            yield return new WaitForSeconds(cupidTime);
            // The level is read again after the wait, so a first purchase made during the wait
            // triggers at the end of that same wait.
            price = ObscuredPrefs.GetInt(ItemName.cupid + "PRICE");
            if (price >= 1)
            {
                PF.DoveList();
                // The flag is cleared before the 2-second animation so one merge plays only one
                // attack; the trophy call comes after the animation.
                if (PF.isCupidStart)
                {
                    PF.isCupidStart = false;
                    rabbitIdle.SetActive(false);
                    rabbitAttack.SetActive(true);
                    yield return new WaitForSeconds(2.0f);
                    rabbitIdle.SetActive(true);
                    rabbitAttack.SetActive(false);
                    PF.TP.Tro_Cupid();
                }
            }
        }
    }

    //비버
    private ObscuredInt[] priceBeaver;
    private ObscuredInt[] arrBeaver;

    /// <summary>
    /// Saves only the level; BeaverCoroutine uses it for the next cooldown.
    /// </summary>
    public void Beaver()
    {
        ObscuredInt itemPrice =
            ObscuredPrefs.GetInt(ItemName.beaver + "PRICE");
        ObscuredInt dia =
            ObscuredPrefs.GetInt("DIA");

        if (dia >= priceBeaver[itemPrice])
        {
            PF.CountSub("DIA", priceBeaver[itemPrice]);
            PF.DiaCreate();
            itemPrice++;

            ObscuredPrefs.SetInt(ItemName.beaver + "PRICE", itemPrice);
            ObscuredPrefs.Save();

            BeaverText();
            PF.SM.BuyBTN();
        }
        else
        {
            StartCoroutine(PF.DiaFail());
        }
    }

    /// <summary>
    /// Same three-state label layout as CupidText, showing the beaver and its board marker once
    /// owned.
    /// </summary>
    private void BeaverText()
    {
        ObscuredInt itemPrice =
            ObscuredPrefs.GetInt(ItemName.beaver + "PRICE");

        if (priceBeaver.Length <= itemPrice)
        {
            beaverActive.SetActive(true);
            PF.GB.beaverPos.SetActive(true);
            itemBtn[(int)ItemName.beaver].interactable = false;
            itemText[(int)ItemName.beaver].text = "<size=45>DJ비버 타임</size>\n" + arrBeaver[itemPrice] +
                               "초 마다\n비버타임동안 쪼는시간 감소.";
            itemPriceText[(int)ItemName.beaver].text = "최고레벨";
            return;
        }
        else if (itemPrice <= 0)
        {
            itemText[(int)ItemName.beaver].text = "<size=45>DJ비버 타임</size>\n" + arrBeaver[itemPrice] +
                               "초 마다\n비버타임동안 쪼는시간 감소.";
        }
        else if (itemPrice >= 0)
        {
            beaverActive.SetActive(true);
            PF.GB.beaverPos.SetActive(true);
            itemText[(int)ItemName.beaver].text = "<size=45>DJ비버 타임</size>\n" + arrBeaver[itemPrice] + "초 -> " +
                               arrBeaver[itemPrice + 1] +
                               "초 마다\n비버타임동안 쪼는시간 감소.";
        }

        itemPriceText[(int)ItemName.beaver].text = priceBeaver[itemPrice].ToString("n0");
    }

    /// <summary>
    /// Endless loop: wait the cooldown, show the beaver-time banner for 2 seconds, then set the
    /// peck speeds to 0.1 for PF.beaverTimePlus seconds before restoring them.
    /// </summary>
    private IEnumerator BeaverCoroutine()
    {
        while (true)
        {
            ObscuredInt price = ObscuredPrefs.GetInt(ItemName.beaver + "PRICE");
            // Example: level 2 waits 190 - PF.allCoolTime seconds; level 0 waits 200 and then
            // skips the boost.
            ObscuredInt coolTime = arrBeaver[price] - PF.allCoolTime;
            StartCoroutine(PF.GB.beaverTime(coolTime));
            yield return new WaitForSeconds(coolTime);

            price = ObscuredPrefs.GetInt(ItemName.beaver + "PRICE");

            if (price >= 1)
            {
                beaverTimeText.SetActive(true);
                yield return new WaitForSeconds(2.0f);
                // beaverHamster is set before eatSpeed changes so EatSpeedText, if it runs now,
                // leaves the boosted value alone.
                PF.beaverHamster = true;
                PF.SM.Beaver(true);
                beaverTimeText.SetActive(false);
                beaverAni.SetBool("isStart", true);
                PF.eatSpeed = 0.1f;
                PF.eatSpeed2 = 0.1f;
                lightActive.SetActive(true);
                yield return new WaitForSeconds(PF.beaverTimePlus);
                beaverAni.SetBool("isStart", false);
                PF.beaverHamster = false;

                // Restores the saved interval (default 3.0) rather than a cached value, so an
                // upgrade bought during beaver time is kept; eatSpeed2 goes back to 0.3.
                PF.eatSpeed = ObscuredPrefs.GetFloat("EATSPEED", 3.0f);
                PF.SM.Beaver(false);
                PF.eatSpeed2 = 0.3f;
                lightActive.SetActive(false);
                PF.TP.Tro_Dance();
            }
        }
    }


    //미믹
    private ObscuredInt[] priceMimic;
    private ObscuredInt[] arrMimic;

    /// <summary>
    /// Diamond-priced upgrade that shortens the mimic chest cycle.
    /// </summary>
    public void Mimic()
    {
        ObscuredInt itemPrice =
            ObscuredPrefs.GetInt(ItemName.mimic + "PRICE");
        ObscuredInt dia =
            ObscuredPrefs.GetInt("DIA");

        if (dia >= priceMimic[itemPrice])
        {
            PF.CountSub("DIA", priceMimic[itemPrice]);
            PF.DiaCreate();
            itemPrice++;

            ObscuredPrefs.SetInt(ItemName.mimic + "PRICE", itemPrice);
            ObscuredPrefs.Save();
            
            // Only the first purchase starts the countdown, because MimicGetDia restarts it after
            // each opening; starting it again on later purchases would run two timers.
            if (itemPrice == 1)
            {
                MimicCreate();
            }

            MimicText();
            PF.SM.BuyBTN();
        }
        else
        {
            StartCoroutine(PF.DiaFail());
        }
    }

    /// <summary>
    /// Intervals are shown as mm:ss through TimeChange.
    /// </summary>
    private void MimicText()
    {
        ObscuredInt itemPrice =
            ObscuredPrefs.GetInt(ItemName.mimic + "PRICE");

        if (priceMimic.Length <= itemPrice)
        {
            mimicActive.SetActive(true);
            PF.GB.mimicPos.SetActive(true);
            itemBtn[(int)ItemName.mimic].interactable = false;
            itemText[(int)ItemName.mimic].text = "<size=45>다이아 상자</size>\n" + TimeChange(arrMimic[itemPrice]) + "마다\n" +
                               "봉인 해제된다.";
            itemPriceText[(int)ItemName.mimic].text = "최고레벨";
            return;
        }
        else if (itemPrice <= 0)
        {
            itemText[(int)ItemName.mimic].text = "<size=45>다이아 상자</size>\n" + TimeChange(arrMimic[itemPrice]) +
                               "마다\n다이아를 얻을 수 있다.";
        }
        else if (itemPrice >= 0)
        {
            mimicActive.SetActive(true);
            PF.GB.mimicPos.SetActive(true);

            
            itemText[(int)ItemName.mimic].text = "<size=45>다이아 상자</size>\n" + TimeChange(arrMimic[itemPrice]) + "초 -> " +
                               TimeChange(arrMimic[itemPrice + 1]) +
                               "초\n봉인해제 시간이 감소된다.";
        }

        itemPriceText[(int)ItemName.mimic].text = priceMimic[itemPrice].ToString("n0");
    }

    /// <summary>
    /// Formats whole seconds as mm:ss using integer division. Example: 150 becomes "02:30", and 300
    /// becomes "05:00".
    /// </summary>
    string TimeChange(int time)
    {
        ObscuredFloat minute = Mathf.FloorToInt(time / 60);
        ObscuredFloat second = time % 60;
        return string.Format("{0:00}:{1:00}", minute, second);
    }


    /// <summary>
    /// Chest click handler. It locks the chest button, plays the final animation, starts the next
    /// countdown right away, then flies the diamond image to diaPos and credits it in DiaActive
    /// when the tween ends.
    /// </summary>
    public void MimicGetDia()
    {
        // Needs a scene object named "mimic_idle_1" with an ItemAni component.
        GameObject.Find("mimic_idle_1").GetComponent<ItemAni>().mimic.interactable = false;
        mimicAni.SetBool("isStart", false);
        mimicAni.SetBool("isFinal", true);
        dia.gameObject.SetActive(true);
        MimicCreate();
        PF.SM.Dia();

        // The tween runs 0.9 seconds in total: a 0.5-second move, a 0.2-second scale up to 1.2,
        // then a 0.2-second shrink to 0.01. OnComplete fires after the last step.
        Sequence s = DOTween.Sequence();
        s.Append(dia.transform.DOMove(new Vector2(diaPos.position.x, diaPos.position.y), 0.5f));
        s.Append(dia.transform.DOScale(1.2f, 0.2f));
        s.Append(dia.transform.DOScale(0.01f, 0.2f)).OnComplete(DiaActive);

    }

    /// <summary>
    /// Resets the diamond image for the next opening, then grants the reward.
    /// </summary>
    private void DiaActive()
    {
        dia.transform.position = dia1stPos;
        dia.transform.localScale = new Vector2(1.0f, 1.0f);
        dia.gameObject.SetActive(false);

        ObscuredInt diaCount = 1;


        // Either ability 6 or ability 13 allows a double reward.
        if (PF.isAbility[6] || PF.isAbility[13])
        {
            // Random.Range(1, 101) returns 1 to 100, so the test passes when the roll is at most
            // mimicPercent. Example: mimicPercent 10 gives a 10 percent chance of 2 diamonds.
            if ((Random.Range(1, 101)) < PF.mimicPercent + 1)
            {
                diaCount = 2;
            }
        }


        PF.CountPlus("DIA", diaCount);

        PF.DiaCreate();

        PF.TP.Tro_Mimic();

        // Counts chest openings. When the count exceeds a threshold re-rolled each time between 30
        // and 35, the count resets to 0 and PN.MacroStart runs.
        PF.CountPlus("MACROCOUNT", 1);

        if (ObscuredPrefs.GetInt("MACROCOUNT", 0) >
            Random.Range(30, 36))
        {
            ObscuredPrefs.SetInt("MACROCOUNT", 0);
            PF.PN.MacroStart();
            
        }
    }



    /// <summary>
    /// Invoked by name from MimicCreate, so renaming this method breaks the Invoke call without a
    /// compile error.
    /// </summary>
    private void MimicCoroutine()
    {
        mimicAni.SetBool("isStart", true);
        mimicAni.SetBool("isFinal", false);
    }
    
    /// <summary>
    /// Schedules one chest cycle; it does nothing while the mimic is unbought, level 0.
    /// </summary>
    private void MimicCreate()
    {

        ObscuredInt price = ObscuredPrefs.GetInt(ItemName.mimic + "PRICE");
        
        if (price > 0)
        {
            // Example: level 1 gives 300 - PF.mimicCoolTime - PF.allCoolTime seconds. The same
            // value drives the board countdown and the Invoke delay.
            ObscuredInt mimicTime = arrMimic[price] - PF.mimicCoolTime - PF.allCoolTime;
            StartCoroutine(PF.GB.mimicTime(mimicTime));
            Invoke("MimicCoroutine", mimicTime);
        }
    }
    
    //모디판
    public void MoveOnOff()
    {
        // One-time unlock for a fixed 100 diamonds, stored as the "MOVEONOFFBUY" flag.
        ObscuredInt price = 100;
        ObscuredInt dia =
            ObscuredPrefs.GetInt("DIA");

        if (dia >= price)
        {
            PF.CountSub("DIA", price);
            PF.DiaCreate();

            ObscuredPrefs.SetBool("MOVEONOFFBUY", true);
            ObscuredPrefs.Save();

            MoveOnOffText();
            PF.SM.BuyBTN();
        }
        else
        {
            StartCoroutine(PF.DiaFail());
        }
    }

    /// <summary>
    /// Once bought, shows the toggle and disables the shop button; otherwise shows the price of
    /// 100.
    /// </summary>
    private void MoveOnOffText()
    {
        ObscuredBool isBought =
            ObscuredPrefs.GetBool("MOVEONOFFBUY", false);

        if (isBought)
        {
            moveOnOffBtn.SetActive(true);
            moveOnOffItemBtn.interactable = false;
            moveOnOffText.text = "최고레벨";
        }
        else if (!isBought)
        {
            moveOnOffText.text = "100";
        }
    }
    
    //플러스판
    public void PlusOnOff()
    {
        // Same one-time 100-diamond unlock as MoveOnOff, stored as "PLUSONOFFBUY".
        ObscuredInt price = 100;
        ObscuredInt dia =
            ObscuredPrefs.GetInt("DIA");

        if (dia >= price)
        {
            PF.CountSub("DIA", price);
            PF.DiaCreate();

            ObscuredPrefs.SetBool("PLUSONOFFBUY", true);
            ObscuredPrefs.Save();

            PlusOnOffText();
            PF.SM.BuyBTN();
        }
        else
        {
            StartCoroutine(PF.DiaFail());
        }
    }

    /// <summary>
    /// Same layout as MoveOnOffText, for the plus toggle.
    /// </summary>
    private void PlusOnOffText()
    {
        ObscuredBool isBought =
            ObscuredPrefs.GetBool("PLUSONOFFBUY", false);

        if (isBought)
        {
            plusOnOffBtn.SetActive(true);
            plusOnOffItemBtn.interactable = false;
            plusOnOffText.text = "최고레벨";
        }
        else if (!isBought)
        {
            plusOnOffText.text = "100";
        }
    }
    
    //오토먹이
    private ObscuredInt[] priceFoodAuto;
    private ObscuredFloat[] arrFoodAuto;

    /// <summary>
    /// Saves only the level; the interval in arrFoodAuto is used here only for the label.
    /// </summary>
    public void FoodAuto()
    {
        ObscuredInt itemPrice =
            ObscuredPrefs.GetInt(ItemName.foodAuto + "PRICE");
        ObscuredInt dia =
            ObscuredPrefs.GetInt("DIA");

        if (dia >= priceFoodAuto[itemPrice])
        {
            PF.CountSub("DIA", priceFoodAuto[itemPrice]);
            PF.DiaCreate();
            itemPrice++;

            ObscuredPrefs.SetInt(ItemName.foodAuto + "PRICE", itemPrice);
            ObscuredPrefs.Save();

            FoodAutoText();
            PF.SM.BuyBTN();
        }
        else
        {
            StartCoroutine(PF.DiaFail());
        }
    }

    /// <summary>
    /// Same three-state label as the other diamond items, showing foodAutoActive once the item is
    /// owned.
    /// </summary>
    private void FoodAutoText()
    {
        ObscuredInt itemPrice =
            ObscuredPrefs.GetInt(ItemName.foodAuto + "PRICE");

        if (priceFoodAuto.Length <= itemPrice)
        {
            foodAutoActive.SetActive(true);
            itemBtn[(int)ItemName.foodAuto].interactable = false;
            itemText[(int)ItemName.foodAuto].text = "<size=45>자동 먹이주기</size>\n" + arrFoodAuto[itemPrice] +
                               "초 마다\n자동으로 먹이를 줍니다.";
            itemPriceText[(int)ItemName.foodAuto].text = "최고레벨";
            return;
        }
        else if (itemPrice <= 0)
        {
            // Level 0 shows arrFoodAuto[0] = 30 seconds as the starting interval.
            itemText[(int)ItemName.foodAuto].text = "<size=45>자동 먹이주기</size>\n" + arrFoodAuto[itemPrice] +
                               "초 마다\n자동으로 먹이를 줍니다.";
        }
        else if (itemPrice >= 0)
        {
            foodAutoActive.SetActive(true);
            itemText[(int)ItemName.foodAuto].text = "<size=45>자동 먹이주기</size>\n" + arrFoodAuto[itemPrice] + "초 -> " +
                               arrFoodAuto[itemPrice + 1] +
                               "초 마다\n자동으로 먹이를 줍니다.";
        }

        itemPriceText[(int)ItemName.foodAuto].text = priceFoodAuto[itemPrice].ToString("n0");
    }
}
