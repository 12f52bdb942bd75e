/*
 * Runs a tappable egg that cracks through a sprite sequence and then pays coins or diamonds.
 * OnMouseDown advances the sprites and, after the last one, starts EggItem, which picks one of
 * four outcomes. Two outcomes open a popup tied to a rewarded ad. The other two play EggGet, which
 * flies an icon to the counter and then credits the reward. Both paths end in Finish, which hides
 * the egg and calls PF.StartEgg, and AniStart readies the egg for its next appearance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Advertisements;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class Egg : MonoBehaviour
{
    public Sprite[] eggImageArr;
    public GameObject eggTextPrefab;
    public GameObject[] startPos;
    public Transform[] finishPos;

    public GameObject popup;
    public GameObject[] popupImage;
    public Text popupText;

    SpriteRenderer sp;
    Transform tr;
    Animator anim;

    Text[] eggText;

    CircleCollider2D coll;

    /// <summary>
    /// Index of the next crack sprite; AniStart sets it to 1 because sprite 0 is already showing.
    /// </summary>
    int touchCount;

    Prefs   PF;

    UnityAdsHelper UA;

    private void Awake()
    {
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
        UA = GameObject.Find("UnityAdsManager").GetComponent<UnityAdsHelper>();

        sp = GetComponent<SpriteRenderer>();
        tr = GetComponent<Transform>();
        anim = GetComponent<Animator>();

        coll = GetComponent<CircleCollider2D>();

        eggText = eggTextPrefab.GetComponentsInChildren<Text>();
        eggTextPrefab.SetActive(false);
    }
    private void Start()
    {
        
    }

    private void OnMouseDown()
    {
        if (touchCount < eggImageArr.Length)
        {
            anim.Stop();
            PF.SM.EGG();
            sp.sprite = eggImageArr[touchCount];
            touchCount++;
        }
        else
        {
            anim.Rebind();
            anim.SetBool("isStart", true);
            // A zero radius keeps taps off the egg while the reward plays; AniStart restores it.
            coll.radius = 0f;
            StartCoroutine(EggItem());
        }
    }

    IEnumerator EggItem()
    {
        yield return new WaitForSeconds(0.5f);
        int rand = 0;
        // With an ad ready, 30 of the 101 values (0 to 29) lead to an ad offer (0 or 1);
        // otherwise, and always without an ad, an instant reward (2 or 3).
        if (Advertisement.IsReady("rewardedVideo"))
        {
            if (Random.Range(0, 101) < 30)
            {
                rand = Random.Range(0, 2);
            }
            else
            {
                rand = Random.Range(2, 4);
            }
        }
        else
        {
            rand = Random.Range(2, 4);
        }
        
        switch (rand)
        {
            case 0:
                // The offer shows doveBuyPrice[nowDoveCount - 1] times eggCoin in coins, case 1
                // shows 5, and UA.adsNum records which offer it was.
                Popup(0, PF.doveBuyPrice[PF.nowDoveCount - 1] * PF.eggCoin);
                UA.adsNum = 2;
                break;
            case 1:
                Popup(1, 5);
                UA.adsNum = 3;
                break;
            case 2:
                // Instant coins use eggCoin / 10 in place of eggCoin.
                StartCoroutine(EggGet(0, PF.doveBuyPrice[PF.nowDoveCount - 1] * (PF.eggCoin / 10)));
                break;
            case 3:
                int diaNum = 1;
                // Two diamonds only when ability 12 or 39 is set and the 1-to-100 roll is below
                // eggDiaPercent.
                if(PF.isAbility[12] || PF.isAbility[39])
                {
                    if(UnityEngine.Random.Range(1, 101) < PF.eggDiaPercent)
                    {
                        diaNum = 2;
                    }
                }
                StartCoroutine(EggGet(1, diaNum));
                break;
        }
    }

    public void TextCreate(long num, Transform tr)
    {
        eggTextPrefab.SetActive(true);
        eggTextPrefab.transform.position = new Vector2(tr.position.x, tr.position.y - 0.5f);
        // n0 groups digits with no decimals, e.g. 12345 gives +12,345.
        eggText[0].text = "+" + num.ToString("n0");
        eggText[1].text = "+" + num.ToString("n0");
    }

    /// <summary>
    /// Index 0 picks coins and 1 diamonds, for both startPos and finishPos. The icon is reset to
    /// the egg and the target pulses before the reward is credited, about 1.6 seconds after the
    /// start.
    /// </summary>
    public IEnumerator EggGet(int coindia, long getCount)
    {
        yield return new WaitForSeconds(0.2f);
        TextCreate(getCount, tr);
        startPos[coindia].gameObject.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        startPos[coindia].transform.DOMove(finishPos[coindia].position, 0.8f);
        PF.SM.Dia();
        yield return new WaitForSeconds(0.8f);
        startPos[coindia].transform.localScale = new Vector2(1.2f, 1.2f);
        startPos[coindia].transform.position = tr.position;
        startPos[coindia].gameObject.SetActive(false);
        eggTextPrefab.SetActive(false);
        finishPos[coindia].transform.DOScale(1.3f, 0.2f);
        yield return new WaitForSeconds(0.2f);
        finishPos[coindia].transform.DOScale(1f, 0.1f);
        yield return new WaitForSeconds(0.1f);
        finishPos[coindia].transform.localScale = new Vector2(1f, 1f);
        if(coindia == 0)
        {
            PF.CountPlusLong("COIN", getCount);
            PF.CoinCreate();
        }
        else
        {
            // Diamonds are stored as int, so the long amount is narrowed.
            PF.CountPlus("DIA", (int)getCount);
            PF.DiaCreate();
        }
        Finish();
    }

    void Popup(int coindia, long getCount)
    {
        popup.SetActive(true);
        popupImage[coindia].SetActive(true);
        popupText.text = "X " + getCount.ToString("n0");
    }
    /// <summary>
    /// Ends the popup path by resetting the egg through Finish.
    /// </summary>
    public void PopupActive()
    {
        Finish();
        popup.SetActive(false);
        popupImage[0].SetActive(false);
        popupImage[1].SetActive(false);
    }
    public void AniStart()
    {
        coll.radius = 0.5333334f;
        sp.sprite = eggImageArr[0];
        // Set to 1 because sprite 0 is shown here.
        touchCount = 1;
        OrderZ();
    }
    void Finish()
    {
        PF.isEgg = false;
        PF.StartEgg();
        anim.SetBool("isStart", false);
        sp.color = Color.white;
        sp.sprite = eggImageArr[0];
        gameObject.SetActive(false);
        PF.TP.Tro_Egg();
    }
    /// <summary>
    /// Same height ordering as Sorting: y = -2.5 gives 250.
    /// </summary>
    void OrderZ()
    {
        float zPos = transform.position.y * 100f;

        if (zPos <= 0)
        {
            zPos = Mathf.Abs(zPos);
        }
        else
        {
            zPos = -zPos;
        }
        sp.sortingOrder = (int)zPos;
    }
}
