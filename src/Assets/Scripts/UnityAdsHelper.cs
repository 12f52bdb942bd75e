/*
 * Runs the rewarded-video buttons and their cooldowns, storing cooldown flags and remaining
 * seconds in ObscuredPrefs so they survive restarts. A button handler calls AdsBtn to record which
 * reward is wanted, then ShowRewardedAd plays the video. HandleShowResult grants that reward on a
 * finished view. TimeCount ticks the saved cooldowns of buttons 0 and 1 once a second and unlocks
 * them at the end. TextCreate renders the remaining time into the button labels.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class UnityAdsHelper : MonoBehaviour
{
    public Button[] BtnArr;
    public GameObject[] BtnArr2;
    public Text[] BtnText, freeText;
    /// <summary>
    /// Chooses the reward in HandleShowResult, so it must be set by AdsBtn before the video starts.
    /// </summary>
    public ObscuredInt adsNum;

    ObscuredFloat minute, second;
    private Prefs PF;
    private Egg EG;

    private void Awake()
    {
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
        EG = GameObject.Find("EggIdle").GetComponent<Egg>();
    }


    void Start()
    {
        // Restores saved cooldowns. A set flag locks the button and shows its overlay, and for
        // button 0 it also restores the coin doubling.
        for (int i = 0; i < BtnArr.Length; i++)
        {
            bool adsBool = ObscuredPrefs.GetBool("ADS" + i, false);
            adsNum = i;

            if (adsBool)
            {
                if (i == 0)
                {
                    PF.isAdsCoin = true;
                }
                BtnArr[i].interactable = false;
                BtnArr2[i].SetActive(true);
            }
        }
        StartCoroutine(TimeCount());
        InternetOnOFf();
    }

    public void InternetOnOFf()
    {
        // When offline, buttons 0 and 1 are locked with a restart message.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            BtnArr[0].interactable = false;
            BtnArr[1].interactable = false;
            BtnArr2[0].SetActive(true);
            BtnArr2[1].SetActive(true);
            freeText[0].text = "인터넷 연결 후";
            freeText[1].text = "재시작 해주세요.";
        }
    }

    bool IsReadyFalse()
    {
        // When no video is ready, buttons 0 and 1 are locked. The offline message replaces the
        // limit message if there is no connection. Returns whether a video is ready.
        if (!Advertisement.IsReady("rewardedVideo"))
        {
            BtnArr[0].interactable = false;
            BtnArr[1].interactable = false;
            BtnArr2[0].SetActive(true);
            BtnArr2[1].SetActive(true);
            freeText[0].text = "1일 횟수 초과";
            freeText[1].text = "1일 횟수 초과";

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                freeText[0].text = "인터넷 연결 후";
                freeText[1].text = "재시작 해주세요.";
            }
            return false;
        }
        return true;
    }

    public void ShowRewardedAd()
    {
        // When no video is ready, nothing is shown and no reward follows.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished view pays out. Skipped and failed views do nothing.
            case ShowResult.Finished:
                if (adsNum == 0)
                {
                    // Setting this flag starts the cooldown that TimeCount counts down.
                    ObscuredPrefs.SetBool("ADS" + adsNum, true);
                    ObscuredPrefs.Save();
                    BtnArr[adsNum].interactable = false;
                    BtnArr2[adsNum].SetActive(true);
                    PF.isAdsCoin = true;
                }
                else if (adsNum == 1)
                {
                    ObscuredPrefs.SetBool("ADS" + adsNum, true);
                    ObscuredPrefs.Save();
                    BtnArr[adsNum].interactable = false;
                    BtnArr2[adsNum].SetActive(true);
                    PF.TP.DiaGet(10, PF.adsDia);
                }
                else if (adsNum == 2)
                {
                    // Pays coins scaled by the price of the highest owned dove, which needs
                    // nowDoveCount of at least 1. Rewards 2 and 3 set no cooldown flag.
                    StartCoroutine(EG.EggGet(0, PF.doveBuyPrice[PF.nowDoveCount - 1] * PF.eggCoin));
                }
                else if (adsNum == 3)
                {
                    StartCoroutine(EG.EggGet(1, 5));
                }
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }

    public void AdsBtn(int num)
    {
        adsNum = num;
    }

    IEnumerator TimeCount()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            bool ADSBOOLCOIN = ObscuredPrefs.GetBool("ADS" + 0, false);
            if (ADSBOOLCOIN)
            {
                // The counter defaults to adsDouble seconds, or to 300 for button 1. A stored 300
                // counts down through 0 and resets on the 301st tick, when it reaches -1.
                ObscuredInt timeCountCoin = ObscuredPrefs.GetInt("ADSTIMECOUNT" + 0, PF.adsDouble);
                timeCountCoin--;
                ObscuredPrefs.SetInt("ADSTIMECOUNT" + 0, timeCountCoin);

                if (timeCountCoin < 0)
                {
                    ObscuredPrefs.SetBool("ADS" + 0, false);
                    ObscuredPrefs.SetInt("ADSTIMECOUNT" + 0, PF.adsDouble);
                    BtnArr[0].interactable = true;
                    BtnArr2[0].SetActive(false);
                    // Ending the cooldown also ends the coin doubling granted with it.
                    PF.isAdsCoin = false;
                }
                // Saves once per tick, after the counter and any reset are written.
                TextCreate(0,timeCountCoin);
                ObscuredPrefs.Save();
            }

            bool ADSBOOLDIA = ObscuredPrefs.GetBool("ADS" + 1, false);
            if (ADSBOOLDIA)
            {
                ObscuredInt timeCountDia = ObscuredPrefs.GetInt("ADSTIMECOUNT" + 1, 300);
                timeCountDia--;
                ObscuredPrefs.SetInt("ADSTIMECOUNT" + 1, timeCountDia);

                if (timeCountDia < 0)
                {
                    ObscuredPrefs.SetBool("ADS" + 1, false);
                    ObscuredPrefs.SetInt("ADSTIMECOUNT" + 1, 300);
                    BtnArr[1].interactable = true;
                    BtnArr2[1].SetActive(false);
                }
                TextCreate(1, timeCountDia);
                ObscuredPrefs.Save();
            }
        }
    }
    /// <summary>
    /// Ignores timeCount and rereads the stored counter, which already holds the reset value after
    /// a reset.
    /// </summary>
    public void TextCreate(int num, int timeCount)
    {
        if (num ==0)
        {
            // Splits seconds into mm:ss, so 125 shows as 02:05.
            minute = Mathf.FloorToInt(ObscuredPrefs.GetInt("ADSTIMECOUNT" + num, PF.adsDouble) / 60);
            second = ObscuredPrefs.GetInt("ADSTIMECOUNT" + num, PF.adsDouble) % 60;
            BtnText[num].text = "<size=45>5분동안 깃털 2배</size>\n쿨타임 " + string.Format("{0:00}:{1:00}", minute, second) + "\n깃털2배를 위해 광고시청";

            if (PF.isAbility[4])
            {
                BtnText[num].text = "<size=45>7분동안 깃털 2배</size>\n쿨타임 " + string.Format("{0:00}:{1:00}", minute, second) + "\n깃털2배를 위해 광고시청";
            }

            // Checked last, so isAbility[18] overrides the isAbility[4] label when both are set.
            if (PF.isAbility[18])
            {
                BtnText[num].text = "<size=45>10분동안 깃털 2배</size>\n쿨타임 " + string.Format("{0:00}:{1:00}", minute, second) + "\n깃털2배를 위해 광고시청";
            }
        }
        else if(num == 1)
        {
            minute = Mathf.FloorToInt(ObscuredPrefs.GetInt("ADSTIMECOUNT" + num, 300) / 60);
            second = ObscuredPrefs.GetInt("ADSTIMECOUNT" + num, 300) % 60;
            BtnText[num].text = "<size=45>다이아 3개 받기</size>\n쿨타임 " + string.Format("{0:00}:{1:00}", minute, second) + "\n다이아 3개를 위해 광고시청";
            if (PF.isAbility[5])
            {
                BtnText[num].text = "<size=45>다이아 3+1개 받기</size>\n쿨타임" + string.Format("{0:00}:{1:00}", minute, second) + "\n다이아 3+1개를 위해 광고시청";

            }
        }
    }
}
