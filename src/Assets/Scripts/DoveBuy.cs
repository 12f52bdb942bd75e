/*
 * Prices, lists and buys doves, using values saved through ObscuredPrefs and shared settings from
 * the Prefs component. On Awake it finds the highest owned dove, prices every entry, and reveals
 * and sizes the list to match. DoveBuyText computes a price into the shared dovePrice field, and
 * DoveCreate reads that field right after calling it, so the two must stay in that order.
 * DoveBuyPanel resizes and reveals entries again when the panel is opened.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class DoveBuy : MonoBehaviour
{
    /// <summary>
    /// Shared game state, found on the object named "PlayerPrefs" in Awake.
    /// </summary>
    private Prefs PF;
    public GameObject doveBuyPanel;
    public GameObject[] dove_Panel;
    public Text[] dove_Text, dove_PriceText;
    public Text coinText;
    public Button goldChangeBtn;
    private RectTransform doveBuyPanelTr;
    private GameObject newDove;

    /// <summary>
    /// Written by DoveBuyText and read by DoveCreate right after its call.
    /// </summary>
    private ObscuredLong dovePrice = 0;

    private void Awake()
    {
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
        doveBuyPanelTr = doveBuyPanel.GetComponent<RectTransform>();

        // Reset so the loop below can raise it to the highest owned index plus one, even if lower
        // doves are not owned.
        PF.nowDoveCount = 0;

        PF.isAbility[10] = ObscuredPrefs.GetBool("MUTANTOPEN" + 11, false);

        for (int i = 0; i < dove_PriceText.Length; i++)
        {
            DoveBuyText(i);

            bool doveBool = ObscuredPrefs.GetBool("BOOLDOVE" + (i + 1), false);

            if (doveBool)
                if (PF.nowDoveCount < (i + 1))
                {
                    PF.nowDoveCount = i + 1;
                    PF.GPGSChange("GPGSDOVECOUNT", PF.nowDoveCount);
                }
        }

        // The first six entries need no activation here, and each entry past the thirteenth adds
        // 200 to the height. For example, with 15 doves, i = 13 and 14 add 400.
        for (int i = 0; i < PF.nowDoveCount; i++)
        {
            if (i >= 6)
                dove_Panel[i - 6].SetActive(true);

            if (i > 12)
                doveBuyPanelTr.sizeDelta = new Vector2(1064, doveBuyPanelTr.sizeDelta.y + 200);
        }
    }

    public void DoveBuyText(int i)
    {
        int count = ObscuredPrefs.GetInt("DOVEBUYCOUNT" + (i + 1), 0);

        if (count == 0)
        {
            // The first buy costs base × 100, the second base × 150, and later buys grow with the
            // square of the count.
            dovePrice = PF.doveBuyPrice[i] * 100;
        }
        else if (count == 1)
        {
            dovePrice = (PF.doveBuyPrice[i] * 15) * 10;
        }
        else if (i >= 24)
        {
            dovePrice = (PF.doveBuyPrice[i] * 100) * (count * count);
        }
        else
        {
            // This uses integer division, so with base 3 and count 3: 300 × (9 / 2 = 4) = 1200.
            dovePrice = (PF.doveBuyPrice[i] * 100) * ((count * count) / 2);
        }

        // doveBuyMinus is a fractional discount, truncated to whole coins. For example, 1200 with
        // 0.1 gives 1080.
        dovePrice -= (long)(dovePrice * PF.doveBuyMinus);

        // "n0" adds group separators and no decimals.
        string dovePriceText = dovePrice.ToString("n0");

        dove_Text[i].text = "<size=45>" + PF.doveName[i] + " 구매</size>" + "\n" + "구매횟수 : " + count + "회";
        dove_PriceText[i].text = dovePriceText;
    }

    /// <summary>
    /// dove is 1-based. The price, ownership and count keys use it directly, while arrays use dove
    /// - 1. Nothing happens unless BOOLDOVE for this dove is set.
    /// </summary>
    public void DoveCreate(int dove)
    {
        float x = Random.Range(-PF.pos.x + 1, PF.pos.x - 1);
        float y = Random.Range(-3.5f, 3f);

        long coinSet = ObscuredPrefs.GetLong("COIN", 0);
        int doveCount = ObscuredPrefs.GetInt("DOVEBUYCOUNT" + dove, 0);

        // Refreshes dovePrice for this dove before it is copied below.
        DoveBuyText(dove - 1);

        long dovePrice2 = dovePrice;
        bool dbool = ObscuredPrefs.GetBool("BOOLDOVE" + dove, false);

        if (dbool)
        {
            // Capacity defaults to 5 stored slots, plus the maxCountPlus bonus.
            ObscuredInt doveMaxCount = ObscuredPrefs.GetInt("DOVEMAXCOUNT", 5);
            doveMaxCount += PF.maxCountPlus;

            if (PF.doveCount < doveMaxCount)
            {
                if (coinSet >= dovePrice2)
                {
                    PF.CountSubLong("COIN", dovePrice2);
                    PF.CoinCreate();

                    doveCount++;
                    ObscuredPrefs.SetInt("DOVEBUYCOUNT" + dove, doveCount);
                    ObscuredPrefs.Save();
                    // Re-prices after the count increment, so the label shows the next buy's cost.
                    DoveBuyText((dove - 1));

                    // The spawn point is picked before the buy, at x within one unit of the pos
                    // bounds and y between -3.5 and 3.
                    newDove = Instantiate(PF.dovePrefab[dove - 1], new Vector2(x, y), Quaternion.identity);
                    PF.doveList.Add(newDove);
                    PF.SecondCoin(true, dove - 1);
                    PF.doveCount++;
                    PF.DoveCountText();
                    PF.CountPlus("DOVE" + dove, 1);
                }
                else
                    StartCoroutine(PF.CoinFail());
            }
            else
            {
                StartCoroutine(PF.DoveFail());
            }
        }
    }

    /// <summary>
    /// Sets an absolute height, 1565 plus 200 per dove past 13. For example, 15 doves give 1965.
    /// </summary>
    public void DoveBuyPanel(int dove)
    {
        if (PF.nowDoveCount > 13)
            doveBuyPanelTr.sizeDelta = new Vector2(1064, 1565 + 200 * (PF.nowDoveCount - 13));

        for (int i = 0; i < PF.nowDoveCount; i++)
        {
            if (i >= 6)
                dove_Panel[i - 6].SetActive(true);
        }
    }
}
