/*
 * Runs a trophy screen with slots indexed by TroName. Each trophy keeps a progress counter and a
 * tier index in ObscuredPrefs, and its Text method compares the counter with the current tier's
 * threshold to size a bar, set labels and enable the claim button. Tro_* methods add to a counter
 * and refresh it. *Btn methods are claim handlers: they play a diamond flight through DiaGet, take
 * the threshold off the counter, advance the tier and refresh again. Each refresh stores a TROBTN
 * flag through BtnBool, and Mark scans those flags to drive one shared badge.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class Trophy : MonoBehaviour
{
    /// <summary>
    /// Each value indexes the inspector arrays below, so every array must line up with this order
    /// (egg is index 9). The member names also form the saved tier keys, so renaming one (for
    /// example foodCount) changes its key and drops saved progress.
    /// </summary>
    private enum TroName { newdove, foodCount, money, mix, nowCount, dance, cushion, cupid, mimic, egg }

    /// <summary>
    /// Claim buttons, one per TroName slot; Mark loops over this array's length when it reads
    /// TROBTN flags.
    /// </summary>
    public Button[] troBtnActive;
    /// <summary>
    /// Overlay objects shown while a trophy can't be claimed and hidden while it can, always the
    /// inverse of the button's interactable state.
    /// </summary>
    public GameObject[] troBtnActive2;
    public Text[] troText;
    public Text[] troCountText;
    /// <summary>
    /// Progress bars whose width runs from 0 to 510 at a fixed height of 70.
    /// </summary>
    public RectTransform[] troBar;

    /// <summary>
    /// Launch points for the reward diamond, indexed by the trophy slot passed to DiaGet as pos.
    /// </summary>
    public Transform[] diaStartPos;
    public Transform diaFinishPos;
    /// <summary>
    /// Pool of diamond objects that DiaGet reuses round-robin.
    /// </summary>
    public GameObject[] dia;
    public GameObject mark;

    Prefs PF;
    /// <summary>
    /// Next pool slot in dia; DiaGet wraps it back to 0.
    /// </summary>
    ObscuredInt getDiaCount = 0;
    /// <summary>
    /// Diamonds paid per tiered claim, 1 here and set to 1 again in Start; NewDoveBtn passes a
    /// literal 1 instead.
    /// </summary>
    ObscuredInt diaCount = 1;

    // 먹이먹기
    ObscuredInt[] arrFoodCount = new ObscuredInt[] { 3, 6, 9, 15, 24, 39, 63, 102, 165, 267, 432, 699, 1131, 1830, 2961, 4791, 7752, 12543, 20295};
    // 돈모으기
    ObscuredLong[] arrMoney = new ObscuredLong[] { 30, 90, 360, 1350, 5130, 19440, 73710, 279450, 1059480, 4016790, 15228810, 57736800, 218896830, 829900890, 3146393160, 11928882150, 45225825930};
    // 둘기합치기
    ObscuredInt[] arrMix = new ObscuredInt[] { 3, 6, 9, 15, 24, 39, 63, 102, 165, 267, 432, 699, 1131, 1830, 2961, 4791, 7752, 12543, 20295 };
    // 비버타임
    ObscuredInt[] arrDance = new ObscuredInt[] { 1, 2, 3, 5, 8, 13, 21, 34, 55, 89, 144, 233, 377, 610, 987, 1597};
    // 큐피트
    ObscuredInt[] arrCupid = new ObscuredInt[] { 1, 2, 3, 5, 8, 13, 21, 34, 55, 89, 144, 233, 377, 610, 987, 1597 };
    // 상자
    ObscuredInt[] arrMimic = new ObscuredInt[] { 1, 2, 3, 5, 8, 13, 21, 34, 55, 89, 144, 233, 377, 610, 987, 1597};
    /// <summary>
    /// Tier thresholds. From the third entry on, each food or mix value is the sum of the two
    /// before it (6 + 9 = 15). The dance, cupid, mimic and egg tables follow the same rule from 1,
    /// 2. Food and mix have 19 tiers, money 17 and the rest 16. Money entries pass the int range
    /// (3146393160), so they are longs.
    /// </summary>
    ObscuredInt[] arrEgg = new ObscuredInt[] { 1, 2, 3, 5, 8, 13, 21, 34, 55, 89, 144, 233, 377, 610, 987, 1597};

    void Awake()
    {
        // Find returns null when no object has this name, and GetComponent on that null throws, so
        // the scene must hold it before Awake runs.
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();

        // Rebuilds every slot from saved prefs on load, so the bars, labels and buttons match
        // progress before the first frame.
        NewDoveText();
        FoodCountText();
        MoneyText();
        MixText();
        DanceText();
        CupidText();
        MimicText();
        EggText();
        Mark();
    }

    private void Start()
    {
        diaCount = 1;
    }

    /// <summary>
    /// Sets the badge on the first stored TROBTN flag that is true and stops there. If none is
    /// true, the last pass leaves the badge off, so the badge shows whenever any trophy is
    /// claimable.
    /// </summary>
    void Mark()
    {
        for (int i=0; i< troBtnActive.Length;i++)
        {
            if(ObscuredPrefs.GetBool("TROBTN"+ i))
            {
                // Also forces the flagged button to be usable and hides its overlay, whatever its
                // Text method set earlier.
                troBtnActive[i].interactable = true;
                troBtnActive2[i].SetActive(false);
                mark.SetActive(true);
                break;
            }
            else
            {
                mark.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Starts one reward flight from slot pos's launch point toward diaFinishPos. The num diamonds
    /// are credited only when the coroutine ends, not here.
    /// </summary>
    public void DiaGet(int pos, int num)
    {
        // Wraps the pool index. With three diamonds, the fourth claim reuses index 0.
        if (getDiaCount >= dia.Length)
        {
            getDiaCount = 0;
        }

        PF.SM.Dia();
        dia[getDiaCount].gameObject.SetActive(true);
        dia[getDiaCount].transform.position = diaStartPos[pos].position;
        // The 0.5 s move matches the coroutine's first wait, so the diamond is hidden just as it
        // arrives.
        dia[getDiaCount].transform.DOMove(diaFinishPos.position, 0.5f, false);
        // Passes the index before it is incremented, so the coroutine acts on the same pooled
        // diamond.
        StartCoroutine(DiaScale(num, getDiaCount));
        getDiaCount++;
        
    }

    /// <summary>
    /// After the flight, hides the diamond, pulses the target to 1.3 for 0.2 s and back to 1 over
    /// 0.1 s, and only then credits num under "DIA". The credit lands about 0.8 s after the claim.
    /// </summary>
    IEnumerator DiaScale(int num, int diaNum)
    {
        yield return new WaitForSeconds(0.5f);
        // Resets the pooled diamond's scale so its next reuse starts from 1.
        dia[diaNum].transform.localScale = new Vector2(1f, 1f);
        dia[diaNum].gameObject.SetActive(false);
        diaFinishPos.transform.DOScale(1.3f, 0.2f);
        yield return new WaitForSeconds(0.2f);
        diaFinishPos.transform.DOScale(1f, 0.1f);
        yield return new WaitForSeconds(0.1f);
        // Snaps the target scale to exactly 1 once the shrink tween has had its 0.1 s.
        diaFinishPos.transform.localScale = new Vector2(1f, 1f);
        PF.CountPlus("DIA", num);
        PF.DiaCreate();
        yield break;
    }

    /// <summary>
    /// Stores the claimable flag under "TROBTN" plus the slot index (foodCount gives "TROBTN1") and
    /// saves at once, so Mark and later sessions see it.
    /// </summary>
    void BtnBool(int num, bool isBool)
    {
        ObscuredPrefs.SetBool("TROBTN" + num, isBool);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// Adds one to the untiered new-dove counter and refreshes its slot.
    /// </summary>
    public void Tro_NewDove()
    {
        PF.CountPlus("TRONEWDOVE", 1);
        NewDoveText();
    }
    public void NewDoveBtn()
    {
        // Each claim spends exactly one from the counter, since this trophy's threshold is fixed
        // at 1 with no tiers.
        PF.CountSub("TRONEWDOVE", 1);
        DiaGet((int)TroName.newdove, 1);
        NewDoveText();
    }
    private void NewDoveText()
    {
        ObscuredInt count = ObscuredPrefs.GetInt("TRONEWDOVE");

        // The counter is an integer, so these two branches cover every value: the bar is either
        // full or empty.
        if (count >= 1)
        {
            BtnBool((int)TroName.newdove, true);
            troBtnActive[(int)TroName.newdove].interactable = true;
            troBtnActive2[(int)TroName.newdove].SetActive(false);
            troBar[(int)TroName.newdove].sizeDelta = new Vector2(510f, 70f);
        }
        else if (count <= 0)
        {
            BtnBool((int)TroName.newdove, false);
            troBtnActive[(int)TroName.newdove].interactable = false;
            troBtnActive2[(int)TroName.newdove].SetActive(true);
            troBar[(int)TroName.newdove].sizeDelta = new Vector2(0, 70f);
        }
        // The label always shows the stored counter over a fixed 1.
        troCountText[(int)TroName.newdove].text = ObscuredPrefs.GetInt("TRONEWDOVE") + " / " + 1;
        Mark();
    }

    public void Tro_FoodCount()
    {
        PF.CountPlus("TROFOODCOUNT", 1);
        FoodCountText();
    }
    /// <summary>
    /// No threshold check here. The handler relies on the button being interactable only when
    /// FoodCountText has found count at or above the current threshold.
    /// </summary>
    public void FoodCountBtn()
    {
        ObscuredInt count = ObscuredPrefs.GetInt("TROFOODCOUNT");
        // The key comes from the enum name, giving "foodCountMAXCOUNT", and an unset key reads as
        // 0, the first tier.
        ObscuredInt maxCount = ObscuredPrefs.GetInt(TroName.foodCount.ToString() + "MAXCOUNT");
        if (maxCount < arrFoodCount.Length)
        {
            DiaGet((int)TroName.foodCount, diaCount);
            // Keeps any surplus. At 7 meals on tier 0 (threshold 3), a claim leaves 4 and moves to
            // tier 1, which needs 6.
            count -= arrFoodCount[maxCount];
            maxCount += 1;
            // Counter and tier are saved together before the refresh reads them back.
            ObscuredPrefs.SetInt("TROFOODCOUNT", count);
            ObscuredPrefs.SetInt(TroName.foodCount.ToString() + "MAXCOUNT", maxCount);
            ObscuredPrefs.Save();
        }

        FoodCountText();
    }
    private void FoodCountText()
    {
        ObscuredInt count = ObscuredPrefs.GetInt("TROFOODCOUNT");
        ObscuredInt maxCount = ObscuredPrefs.GetInt(TroName.foodCount.ToString() + "MAXCOUNT");

        // A tier index past the table's end means every tier has been claimed. The slot shows the
        // finished state and returns before the threshold lookups would run out of range.
        if(maxCount >= arrFoodCount.Length)
        {
            BtnBool((int)TroName.foodCount, false);
            troBtnActive[(int)TroName.foodCount].interactable = false;
            troBtnActive2[(int)TroName.foodCount].SetActive(true);
            troBar[(int)TroName.foodCount].sizeDelta = new Vector2(510f, 70f);
            troText[(int)TroName.foodCount].text = "먹이 주기";
            troCountText[(int)TroName.foodCount].text = "완료";
            return;
        }
        else if (count < arrFoodCount[maxCount])
        {
            BtnBool((int)TroName.foodCount, false);
            troBtnActive[(int)TroName.foodCount].interactable = false;
            troBtnActive2[(int)TroName.foodCount].SetActive(true);
            // Width is 510 / threshold * count in float. At 4 of 6 this gives 85 * 4 = 340.
            troBar[(int)TroName.foodCount].sizeDelta = new Vector2(510f / arrFoodCount[maxCount] * count, 70f);
            
        }
        else if (count >= arrFoodCount[maxCount])
        {
            BtnBool((int)TroName.foodCount, true);
            troBtnActive[(int)TroName.foodCount].interactable = true;
            troBtnActive2[(int)TroName.foodCount].SetActive(false);
            troBar[(int)TroName.foodCount].sizeDelta = new Vector2(510f, 70f);
        }
        // The title and the "count / threshold" label both use the current tier's threshold.
        troText[(int)TroName.foodCount].text = "" + arrFoodCount[maxCount] + "회 먹이 주기";
        troCountText[(int)TroName.foodCount].text = count + " / " + arrFoodCount[maxCount];
        Mark();
    }

    /// <summary>
    /// Adds nothing itself. Progress is the stored "COIN" balance, so this only refreshes the slot
    /// after the balance changes.
    /// </summary>
    public void Tro_Money()
    {
        MoneyText();
    }
    /// <summary>
    /// Unlike the other tiered trophies, a claim leaves the coin balance alone and only advances
    /// the tier.
    /// </summary>
    public void MoneyBtn()
    {
        ObscuredInt maxCount = ObscuredPrefs.GetInt(TroName.money.ToString() + "MAXCOUNT");

        if (maxCount < arrMoney.Length)
        {
            DiaGet((int)TroName.money, diaCount);
            // With 400 coins, claiming tier 0 (30) lands on tier 1 (90), which is still met, so
            // the button stays live until tier 3 (1350).
            maxCount += 1;
            ObscuredPrefs.SetInt(TroName.money.ToString() + "MAXCOUNT", maxCount);
            ObscuredPrefs.Save();
        }

        MoneyText();
    }
    private void MoneyText()
    {
        // Reads the current balance as a long so it can be compared with thresholds above the int
        // range.
        ObscuredLong count = ObscuredPrefs.GetLong("COIN");
        ObscuredInt maxCount = ObscuredPrefs.GetInt(TroName.money.ToString() + "MAXCOUNT");
        if (maxCount >= arrMoney.Length)
        {
            BtnBool((int)TroName.money, false);
            troBtnActive[(int)TroName.money].interactable = false;
            troBtnActive2[(int)TroName.money].SetActive(true);
            troBar[(int)TroName.money].sizeDelta = new Vector2(510f, 70f);
            troText[(int)TroName.money].text = "깃털 모으기";
            troCountText[(int)TroName.money].text = "완료";
            return;
        }
        else if (count < arrMoney[maxCount])
        {
            BtnBool((int)TroName.money, false);
            troBtnActive[(int)TroName.money].interactable = false;
            troBtnActive2[(int)TroName.money].SetActive(true);
            // Dividing 510f by a long threshold yields a float, so the bar scales smoothly even at
            // huge thresholds.
            troBar[(int)TroName.money].sizeDelta = new Vector2(510f / arrMoney[maxCount] * count, 70f);

        }
        else if (count >= arrMoney[maxCount])
        {
            BtnBool((int)TroName.money, true);
            troBtnActive[(int)TroName.money].interactable = true;
            troBtnActive2[(int)TroName.money].SetActive(false);
            troBar[(int)TroName.money].sizeDelta = new Vector2(510f, 70f);
        }
        troText[(int)TroName.money].text = "깃털 " + arrMoney[maxCount] + "개 모으기";
        troCountText[(int)TroName.money].text = count + " / " + arrMoney[maxCount];
        Mark();
    }

    /// <summary>
    /// Besides the trophy counter, each mix also adds one under "GPGSPLUS" through
    /// PF.CountPlusLong.
    /// </summary>
    public void Tro_Mix()
    {
        PF.CountPlus("TROMIXCOUNT", 1);
        PF.CountPlusLong("GPGSPLUS", 1);
        MixText();
    }
    /// <summary>
    /// Same claim flow as FoodCountBtn, using the mix table and the "mixMAXCOUNT" tier key.
    /// </summary>
    public void MixBtn()
    {
        ObscuredInt count = ObscuredPrefs.GetInt("TROMIXCOUNT");
        ObscuredInt maxCount = ObscuredPrefs.GetInt(TroName.mix.ToString() + "MAXCOUNT");

        if (maxCount < arrMix.Length)
        {
            DiaGet((int)TroName.mix, diaCount);
            // Surplus merges carry over. At 10 of 9 on tier 2, a claim leaves 1 toward the next
            // threshold of 15.
            count -= arrMix[maxCount];
            maxCount += 1;
            ObscuredPrefs.SetInt("TROMIXCOUNT", count);
            ObscuredPrefs.SetInt(TroName.mix.ToString() + "MAXCOUNT", maxCount);
            ObscuredPrefs.Save();
        }

        MixText();
    }
    private void MixText()
    {
        ObscuredInt count = ObscuredPrefs.GetInt("TROMIXCOUNT");
        ObscuredInt maxCount = ObscuredPrefs.GetInt(TroName.mix.ToString() + "MAXCOUNT");
        
        // Past the last of the 19 mix tiers, the slot shows its finished title and stops.
        if (maxCount >= arrMix.Length)
        {
            BtnBool((int)TroName.mix, false);
            troBtnActive[(int)TroName.mix].interactable = false;
            troBtnActive2[(int)TroName.mix].SetActive(true);
            troBar[(int)TroName.mix].sizeDelta = new Vector2(510f, 70f);
            troText[(int)TroName.mix].text = "둘기 합치기";
            troCountText[(int)TroName.mix].text = "완료";
            return;
        }
        else if (count < arrMix[maxCount])
        {
            BtnBool((int)TroName.mix, false);
            troBtnActive[(int)TroName.mix].interactable = false;
            troBtnActive2[(int)TroName.mix].SetActive(true);
            // Bar width follows the same rule, so 3 of 6 mixes gives 255.
            troBar[(int)TroName.mix].sizeDelta = new Vector2(510f / arrMix[maxCount] * count, 70f);

        }
        else if (count >= arrMix[maxCount])
        {
            BtnBool((int)TroName.mix, true);
            troBtnActive[(int)TroName.mix].interactable = true;
            troBtnActive2[(int)TroName.mix].SetActive(false);
            troBar[(int)TroName.mix].sizeDelta = new Vector2(510f, 70f);
        }
        troText[(int)TroName.mix].text = "둘기 " + arrMix[maxCount] + "번 합치기";
        troCountText[(int)TroName.mix].text = count + " / " + arrMix[maxCount];
        Mark();
    }

    /// <summary>
    /// Adds one to the dance counter and refreshes its slot.
    /// </summary>
    public void Tro_Dance()
    {
        PF.CountPlus("TRODANCE", 1);
        DanceText();
    }
    public void DanceBtn()
    {
        ObscuredInt count = ObscuredPrefs.GetInt("TRODANCE");
        ObscuredInt maxCount = ObscuredPrefs.GetInt(TroName.dance.ToString() + "MAXCOUNT");

        if (maxCount < arrDance.Length)
        {
            DiaGet((int)TroName.dance, diaCount);
            // Subtracts the current dance threshold, keeping any surplus toward the next tier.
            count -= arrDance[maxCount];
            maxCount += 1;
            ObscuredPrefs.SetInt("TRODANCE", count);
            ObscuredPrefs.SetInt(TroName.dance.ToString() + "MAXCOUNT", maxCount);
            ObscuredPrefs.Save();
        }

        DanceText();
    }
    private void DanceText()
    {
        ObscuredInt count = ObscuredPrefs.GetInt("TRODANCE");
        ObscuredInt maxCount = ObscuredPrefs.GetInt(TroName.dance.ToString() + "MAXCOUNT");

        // The dance table has 16 tiers, so a saved tier index of 16 or more shows the finished
        // state.
        if (maxCount >= arrDance.Length)
        {
            BtnBool((int)TroName.dance, false);
            troBtnActive[(int)TroName.dance].interactable = false;
            troBtnActive2[(int)TroName.dance].SetActive(true);
            troBar[(int)TroName.dance].sizeDelta = new Vector2(510f, 70f);
            troText[(int)TroName.dance].text = "비버타임 즐기기";
            troCountText[(int)TroName.dance].text = "완료";
            return;
        }
        else if (count < arrDance[maxCount])
        {
            BtnBool((int)TroName.dance, false);
            troBtnActive[(int)TroName.dance].interactable = false;
            troBtnActive2[(int)TroName.dance].SetActive(true);
            // At 1 of 2 on tier 1, the bar is 510 / 2 * 1 = 255 wide.
            troBar[(int)TroName.dance].sizeDelta = new Vector2(510f / arrDance[maxCount] * count, 70f);

        }
        else if (count >= arrDance[maxCount])
        {
            BtnBool((int)TroName.dance, true);
            troBtnActive[(int)TroName.dance].interactable = true;
            troBtnActive2[(int)TroName.dance].SetActive(false);
            troBar[(int)TroName.dance].sizeDelta = new Vector2(510f, 70f);
        }
        troText[(int)TroName.dance].text = "비버타임 " + arrDance[maxCount] + "번 즐기기";
        troCountText[(int)TroName.dance].text = count + " / " + arrDance[maxCount];
        Mark();
    }

    /// <summary>
    /// Like Tro_Mix, this also adds one under "GPGSPLUS" along with the cupid counter.
    /// </summary>
    public void Tro_Cupid()
    {
        PF.CountPlus("TROCUPID", 1);
        PF.CountPlusLong("GPGSPLUS", 1);
        CupidText();
    }
    public void CupidBtn()
    {
        ObscuredInt count = ObscuredPrefs.GetInt("TROCUPID");
        ObscuredInt maxCount = ObscuredPrefs.GetInt(TroName.cupid.ToString() + "MAXCOUNT");

        if (maxCount < arrCupid.Length)
        {
            DiaGet((int)TroName.cupid, diaCount);
            // Keeps any surplus. At 4 of 3 on tier 2, a claim leaves 1 toward the next threshold
            // of 5.
            count -= arrCupid[maxCount];
            maxCount += 1;
            ObscuredPrefs.SetInt("TROCUPID", count);
            ObscuredPrefs.SetInt(TroName.cupid.ToString() + "MAXCOUNT", maxCount);
            ObscuredPrefs.Save();
        }

        CupidText();
    }
    private void CupidText()
    {
        ObscuredInt count = ObscuredPrefs.GetInt("TROCUPID");
        ObscuredInt maxCount = ObscuredPrefs.GetInt(TroName.cupid.ToString() + "MAXCOUNT");

        // Finished once all 16 cupid tiers are claimed.
        if (maxCount >= arrCupid.Length)
        {
            BtnBool((int)TroName.cupid, false);
            troBtnActive[(int)TroName.cupid].interactable = false;
            troBtnActive2[(int)TroName.cupid].SetActive(true);
            troBar[(int)TroName.cupid].sizeDelta = new Vector2(510f, 70f);
            troText[(int)TroName.cupid].text = "큐피트 커플 성사 시키기";
            troCountText[(int)TroName.cupid].text = "완료";
            return;
        }
        else if (count < arrCupid[maxCount])
        {
            BtnBool((int)TroName.cupid, false);
            troBtnActive[(int)TroName.cupid].interactable = false;
            troBtnActive2[(int)TroName.cupid].SetActive(true);
            troBar[(int)TroName.cupid].sizeDelta = new Vector2(510f / arrCupid[maxCount] * count, 70f);

        }
        else if (count >= arrCupid[maxCount])
        {
            BtnBool((int)TroName.cupid, true);
            troBtnActive[(int)TroName.cupid].interactable = true;
            troBtnActive2[(int)TroName.cupid].SetActive(false);
            troBar[(int)TroName.cupid].sizeDelta = new Vector2(510f, 70f);
        }
        troText[(int)TroName.cupid].text = "큐피트 " + arrCupid[maxCount] + "커플 성사 시키기";
        troCountText[(int)TroName.cupid].text = count + " / " + arrCupid[maxCount];
        Mark();
    }

    /// <summary>
    /// Adds one to the mimic counter and refreshes its slot.
    /// </summary>
    public void Tro_Mimic()
    {
        PF.CountPlus("TROMIMIC", 1);
        MimicText();
    }
    public void MimicBtn()
    {
        ObscuredInt count = ObscuredPrefs.GetInt("TROMIMIC");
        ObscuredInt maxCount = ObscuredPrefs.GetInt(TroName.mimic.ToString() + "MAXCOUNT");

        if (maxCount < arrMimic.Length)
        {
            DiaGet((int)TroName.mimic, diaCount);
            // Subtracts the current mimic threshold and saves the counter with the "mimicMAXCOUNT"
            // tier in the following lines.
            count -= arrMimic[maxCount];
            maxCount += 1;
            ObscuredPrefs.SetInt("TROMIMIC", count);
            ObscuredPrefs.SetInt(TroName.mimic.ToString() + "MAXCOUNT", maxCount);
            ObscuredPrefs.Save();
        }

        MimicText();
    }
    private void MimicText()
    {
        ObscuredInt count = ObscuredPrefs.GetInt("TROMIMIC");
        ObscuredInt maxCount = ObscuredPrefs.GetInt(TroName.mimic.ToString() + "MAXCOUNT");

        // Past the 16th mimic tier, the slot shows its finished label and returns.
        if (maxCount >= arrMimic.Length)
        {
            BtnBool((int)TroName.mimic, false);
            troBtnActive[(int)TroName.mimic].interactable = false;
            troBtnActive2[(int)TroName.mimic].SetActive(true);
            troBar[(int)TroName.mimic].sizeDelta = new Vector2(510f, 70f);
            troText[(int)TroName.mimic].text = "다이아 상자에서 찾기";
            troCountText[(int)TroName.mimic].text = "완료";
            return;
        }
        else if (count < arrMimic[maxCount])
        {
            BtnBool((int)TroName.mimic, false);
            troBtnActive[(int)TroName.mimic].interactable = false;
            troBtnActive2[(int)TroName.mimic].SetActive(true);
            troBar[(int)TroName.mimic].sizeDelta = new Vector2(510f / arrMimic[maxCount] * count, 70f);

        }
        else if (count >= arrMimic[maxCount])
        {
            BtnBool((int)TroName.mimic, true);
            troBtnActive[(int)TroName.mimic].interactable = true;
            troBtnActive2[(int)TroName.mimic].SetActive(false);
            troBar[(int)TroName.mimic].sizeDelta = new Vector2(510f, 70f);
        }
        troText[(int)TroName.mimic].text = "다이아 상자에서 " + arrMimic[maxCount] + "번 찾기";
        troCountText[(int)TroName.mimic].text = count + " / " + arrMimic[maxCount];
        Mark();
    }

    /// <summary>
    /// Adds one to the egg counter and refreshes its slot.
    /// </summary>
    public void Tro_Egg()
    {
        PF.CountPlus("TROEGG", 1);
        EggText();
    }
    public void EggBtn()
    {
        ObscuredInt count = ObscuredPrefs.GetInt("TROEGG");
        ObscuredInt maxCount = ObscuredPrefs.GetInt(TroName.egg.ToString() + "MAXCOUNT");

        if (maxCount < arrEgg.Length)
        {
            DiaGet((int)TroName.egg, diaCount);
            // Subtracts the current egg threshold. At 9 of 8 on tier 4, a claim leaves 1 toward
            // 13.
            count -= arrEgg[maxCount];
            maxCount += 1;
            ObscuredPrefs.SetInt("TROEGG", count);
            ObscuredPrefs.SetInt(TroName.egg.ToString() + "MAXCOUNT", maxCount);
            ObscuredPrefs.Save();
        }

        EggText();
    }
    private void EggText()
    {
        ObscuredInt count = ObscuredPrefs.GetInt("TROEGG");
        ObscuredInt maxCount = ObscuredPrefs.GetInt(TroName.egg.ToString() + "MAXCOUNT");

        // Finished once all 16 egg tiers are claimed.
        if (maxCount >= arrEgg.Length)
        {
            BtnBool((int)TroName.egg, false);
            troBtnActive[(int)TroName.egg].interactable = false;
            troBtnActive2[(int)TroName.egg].SetActive(true);
            troBar[(int)TroName.egg].sizeDelta = new Vector2(510f, 70f);
            troText[(int)TroName.egg].text = "비둘기 알 깨기";
            troCountText[(int)TroName.egg].text = "완료";
            return;
        }
        else if (count < arrEgg[maxCount])
        {
            BtnBool((int)TroName.egg, false);
            troBtnActive[(int)TroName.egg].interactable = false;
            troBtnActive2[(int)TroName.egg].SetActive(true);
            troBar[(int)TroName.egg].sizeDelta = new Vector2(510f / arrEgg[maxCount] * count, 70f);

        }
        else if (count >= arrEgg[maxCount])
        {
            BtnBool((int)TroName.egg, true);
            troBtnActive[(int)TroName.egg].interactable = true;
            troBtnActive2[(int)TroName.egg].SetActive(false);
            troBar[(int)TroName.egg].sizeDelta = new Vector2(510f, 70f);
        }
        // The title embeds the current threshold between the two fixed text pieces.
        troText[(int)TroName.egg].text = "비둘기 알 " + arrEgg[maxCount] + "번 깨기";
        troCountText[(int)TroName.egg].text = count + " / " + arrEgg[maxCount];
        Mark();
    }
}
