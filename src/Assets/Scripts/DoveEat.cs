/*
 * Drives one dove's idle behaviour. It earns coins on a timer, wanders a little, and steers back
 * when it drifts to the edge. Awake creates a private coin popup under "coinCanvas", and Eat
 * shows, moves and hides it on each cycle. The dove's tag carries its index, which TagCut parses
 * to pick its price-based reward and its mutant sprites. Touch, cupid and drag flags pause
 * wandering and edge correction.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DoveEat : MonoBehaviour
{
    public GameObject dove_0, dove_1, coinPlus;
    public GameObject canvas;
    private GameObject coin;
    private Transform coinTr;
    private Transform tr;
    private ObscuredLong coinCurrent;
    private long abc;
    private Text[] coinText;
    public bool isCupid, isTouch, isDOMove;
    private int tagNum;

    private Prefs PF;

    void Awake()
    {
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
        canvas = GameObject.Find("coinCanvas");
        // The popup is parented to the canvas, not the dove, so it survives the dove unless
        // DeleteCoin is called.
        coin = Instantiate(coinPlus, Vector2.zero, Quaternion.identity);
        coinText = coin.GetComponentsInChildren<Text>();
        coinTr = coin.GetComponent<Transform>();

        coinTr.SetParent(canvas.transform);
        coinTr.localScale = new Vector2(1, 1);

        coin.SetActive(false);

        // Fallback index until TagCut reads the real one from the tag.
        tagNum = 5;
    }

    void Start()
    {
        tr = GetComponent<Transform>();

        StartCoroutine(Eat());
        StartCoroutine(autoMove());

        if (ObscuredPrefs.GetBool("MUTANT" + tag, false))
        {
            tagNum = TagCut(tag);
            dove_0.GetComponent<SpriteRenderer>().sprite = PF.MD.mutantImage0[(tagNum - 1)];
            dove_1.GetComponent<SpriteRenderer>().sprite = PF.MD.mutantImage1[(tagNum - 1)];
        }
    }

    IEnumerator Eat()
    {
        while (true)
        {
            // Each cycle waits eatSpeed, shows the eating sprite and popup for eatSpeed2, then
            // switches back.
            yield return new WaitForSeconds(PF.eatSpeed);
            dove_0.SetActive(false);
            dove_1.SetActive(true);

            Vector2 coinPos = new Vector2(tr.position.x, tr.position.y + 0.25f);
            coinTr.position = coinPos;
            coin.SetActive(true);
            coinTr.DOMoveY(tr.position.y + 0.5f, 0.5f);

            coinGetRand();
            PF.CountPlusLong("COIN", coinCurrent);
            PF.CoinCreate();
            yield return new WaitForSeconds(PF.eatSpeed2);

            dove_0.SetActive(true);
            dove_1.SetActive(false);
            coin.SetActive(false);
        }
    }
    IEnumerator autoMove()
    {
        while (true)
        {
            // The integer Random.Range excludes its upper bound, so the pause is 5, 6 or 7
            // seconds.
            yield return new WaitForSeconds(Random.Range(5, 8));
            if (!isTouch && PF.isMoveOnOff && !DoveMove.bMouseButtonDown && !isCupid)
            {
                float autoX = Random.Range(-0.5f, 0.5f);
                float autoY = Random.Range(-0.5f, 0.5f);

                float dir = tr.position.x + autoX;

                // A negative x scale mirrors the dove so it faces right when moving right.
                if (tr.position.x < dir)
                {
                    tr.localScale = new Vector2(-1, 1);
                }
                else
                {
                    tr.localScale = new Vector2(1, 1);
                }

                // Cancels any running tween so two moves never fight over the position.
                tr.DOKill();
                tr.DOMove(new Vector2(dir, tr.position.y + autoY), 0.5f);
            }
        }
    }

    void Update()
    {
        // Fires when the dove is within 0.5 of the side bounds or past the fixed y limits. The
        // IsTweening check keeps the return move from restarting every frame.
        if (tr.position.x <= -PF.pos.x + 0.5f || tr.position.x >= PF.pos.x - 0.5f || tr.position.y <= -4.95f || tr.position.y >= 4.15f)
            if (!DoveMove.bMouseButtonDown && !isCupid && !isTouch && !DOTween.IsTweening(tr))
            {
                float dirX = Random.Range(-PF.pos.x + 0.5f, PF.pos.x - 0.5f);
                float dirY = Random.Range(-PF.pos.y + 0.5f, PF.pos.y - 0.5f);

                tr.DOKill();
                tr.DOMove(new Vector2(dirX, dirY), 1f);
            }
    }

    public void DeleteCoin()
    {
        // Must be called when the dove is removed, because the popup is not a child of it.
        Destroy(coin.gameObject);
    }
    /// <summary>
    /// The reward is the dove's buy price plus coinPlus, then plus secondPercent of that, then
    /// doubled during the ad boost. For example, 10 + 2 = 12, with 0.5 it becomes 18, and doubled
    /// it is 36.
    /// </summary>
    void coinGetRand()
    {
        tagNum = TagCut(gameObject.tag);
        coinCurrent = PF.doveBuyPrice[tagNum - 1];
        coinCurrent += PF.coinPlus;

        coinCurrent += (long)(coinCurrent * PF.GI.secondPercent);

        if (PF.isAdsCoin)
        {
            coinCurrent *= 2;
            coinText[1].color = Color.red;
        }
        else
        {
            coinText[1].color = new Color(0.19607843f, 0.19607843f, 0.19607843f);
        }

        string count = coinCurrent.ToString("n0");

        coinText[0].text = "+" + count;
        coinText[1].text = "+" + count;

        PF.TP.Tro_Money();
    }
    /// <summary>
    /// Reads the number from index 4. Tags longer than five characters take the two characters at 4
    /// and 5, so a six-character tag ending in 12 yields 12. Shorter tags take the rest.
    /// </summary>
    int TagCut(string tag)
    {
        int num = 0;
        if (tag.Length > 5)
            num = int.Parse(tag.Substring(4, 2));
        else
            num = int.Parse(tag.Substring(4));

        return num;
    }
}
