/*
 * Runs the main screen's menu panels. Each *ActivePanel method works as a toggle: it closes every
 * panel through AllPanelActiveFalse, then opens its own panel and back arrow, greys its tab image
 * and sets PF.isPanel false. Closing sets isPanel true, plays a button sound, tweens the tabs back
 * to the colors saved in Start and calls PF.BG.SelectBG. Escape closes any open panel, or opens
 * the exit panel if none is open. MacroStart pauses the game and shows a random number that must
 * be typed back before MacroBtn resumes play.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;


public class Panels : MonoBehaviour
{
    public Image[] BtnArr;

    /// <summary>
    /// Each tab image's starting color, at the same index as in BtnArr; BtnColor tweens back to
    /// these.
    /// </summary>
    Color[] btnColor;

    public GameObject itemPanel;
    public GameObject dovebuyPanel;
    public GameObject dogamPanel;
    public GameObject dogamPopupPanel;
    public GameObject trophyPanel;
    public GameObject settingPanel;
    public GameObject couponPanel;
    public GameObject exitPanel;
    public GameObject screenPanel;
    public GameObject backArrow;
    public GameObject BOLad;
    public GameObject reviewPanel;
    public GameObject goodPanel;

    public GameObject macroPanel;
    public Text macroText;
    public Text macroInputText;
    public Button macroMimicBtn;

    /// <summary>
    /// Each Escape press raises this count and schedules EscapeReset one second later, which sets
    /// it back to zero.
    /// </summary>
    int escapeCount;

    Prefs PF;

    private void Awake()
    {
        // Looked up in Awake, so PF is already set when Start and the panel methods run.
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
    }

    // Start is called before the first frame update
    void Start()
    {
        escapeCount = 0;

        btnColor = new Color[BtnArr.Length];
        for (int i = 0; i < BtnArr.Length; i++)
        {
            btnColor[i] = BtnArr[i].color;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            escapeCount++;

            // Each press schedules its own reset. Presses at 0s and 0.5s bring the count to 2, the
            // reset at 1s zeroes it, and the reset at 1.5s zeroes it again.
            Invoke("EscapeReset", 1f);

            // macroPanel is not checked or closed here, so Escape does not end a running macro
            // check.
            if (itemPanel.activeSelf || dovebuyPanel.activeSelf || dogamPanel.activeSelf || trophyPanel.activeSelf ||
                exitPanel.activeSelf || settingPanel.activeSelf || couponPanel.activeSelf || dogamPopupPanel.activeSelf ||
                screenPanel.activeSelf || BOLad.activeSelf || reviewPanel.activeSelf || goodPanel.activeSelf)
            {
                AllPanelActiveFalse();
            }
            else
            {
                exitPanel.SetActive(true);
            }
        }
    }

    void EscapeReset()
    {
        escapeCount = 0;
    }

    public void ExitBtn()
    {
        Application.Quit();
    }

    public void AllPanelActiveFalse()
    {
        // isPanel is true only while no panel is open; each open method sets it back to false
        // after this call.
        PF.isPanel = true;
        PF.SM.BTN();

        itemPanel.SetActive(false);
        dovebuyPanel.SetActive(false);
        dogamPanel.SetActive(false);
        dogamPopupPanel.SetActive(false);
        trophyPanel.SetActive(false);
        exitPanel.SetActive(false);
        couponPanel.SetActive(false);
        settingPanel.SetActive(false);
        screenPanel.SetActive(false);
        backArrow.SetActive(false);
        BOLad.SetActive(false);
        reviewPanel.SetActive(false);
        goodPanel.SetActive(false);

        BtnColor();
        PF.BG.SelectBG();
    }

    void BtnColor()
    {
        for(int i = 0; i < BtnArr.Length; i++)
        {
            BtnArr[i].DOColor(btnColor[i], 0.2f);
        }
    }

    public void SettingExitBtn()
    {
        exitPanel.SetActive(true);
        settingPanel.SetActive(false);
    }

    public void ItemActivePanel()
    {
        // Calling this again while the panel is open closes all panels instead.
        if(!itemPanel.activeSelf)
        {
            AllPanelActiveFalse();

            itemPanel.SetActive(true);
            backArrow.SetActive(true);

            // BtnArr indices 0 to 5 match the item, dovebuy, dogam, trophy, setting and screen
            // tabs in these methods.
            BtnArr[0].DOColor(Color.gray, 0.2f);

            // Of these methods, only the item and dovebuy panels call AdMobCount.
            PF.AdMobCount();
            PF.isPanel = false;

            PF.BG.bgPanelOpen();
        }
        else
        {
            AllPanelActiveFalse();
        }
    }

    public void DovebuyActivePanel()
    {
        if (!dovebuyPanel.activeSelf)
        {
            AllPanelActiveFalse();

            dovebuyPanel.SetActive(true);
            backArrow.SetActive(true);

            BtnArr[1].DOColor(Color.gray, 0.2f);

            PF.AdMobCount();
            PF.isPanel = false;
        }
        else
        {
            AllPanelActiveFalse();
        }
    }

    public void DogamActivePanel()
    {
        if (!dogamPanel.activeSelf)
        {
            AllPanelActiveFalse();

            dogamPanel.SetActive(true);
            backArrow.SetActive(true);

            BtnArr[2].DOColor(Color.gray, 0.2f);

            PF.isPanel = false;
        }
        else
        {
            AllPanelActiveFalse();
        }
    }

    public void TrophyActivePanel()
    {
        if (!trophyPanel.activeSelf)
        {
            AllPanelActiveFalse();

            trophyPanel.SetActive(true);
            backArrow.SetActive(true);

            BtnArr[3].DOColor(Color.gray, 0.2f);

            PF.isPanel = false;
        }
        else
        {
            AllPanelActiveFalse();
        }
    }

    public void SettingActivePanel()
    {
        if (!settingPanel.activeSelf)
        {
            AllPanelActiveFalse();

            settingPanel.SetActive(true);
            backArrow.SetActive(true);

            BtnArr[4].DOColor(Color.gray, 0.2f);

            PF.isPanel = false;
        }
        else
        {
            AllPanelActiveFalse();
        }
    }

    public void ScreenActivePanel()
    {
        if (!screenPanel.activeSelf)
        {
            AllPanelActiveFalse();

            screenPanel.SetActive(true);
            backArrow.SetActive(true);

            BtnArr[5].DOColor(Color.gray, 0.2f);

            PF.isPanel = false;
        }
        else
        {
            AllPanelActiveFalse();
        }
    }

    public void MacroStart()
    {
        // A timeScale of 0 stops time-scaled updates and tweens until MacroBtn receives a matching
        // answer.
        Time.timeScale = 0;
        macroPanel.SetActive(true);
        // The int overload of Random.Range leaves out the upper bound, so the number runs from 100
        // to 9999.
        ObscuredInt random = Random.Range(100, 10000);
        macroText.text = random.ToString();
    }
    
    public void MacroBtn()
    {
        // This is an exact string match. A wrong entry leaves the game paused with the panel still
        // open.
        if(macroInputText.text == macroText.text)
        {
            Time.timeScale = 1;
            macroPanel.SetActive(false);
        }
    }

}
