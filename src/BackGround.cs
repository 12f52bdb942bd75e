/*
 * Switches the shop tabs and runs a background picker, where backgrounds are bought for diamonds
 * and one is chosen. count is the previewed background. BG_Btn steps it with wraparound, and both
 * BG_Btn and bgPanelOpen show the preview with the buy or select button for it. BuyBtn and
 * SelectBtn save the ISBGBUY flag for each index and the SELECTBG index, which SelectBG reads to
 * apply the chosen background.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class BackGround : MonoBehaviour
{
    public ScrollRect itemScroll;
    public Image itemPanelAlpha;
    public RectTransform bgPanel;
    public RectTransform itemPanel;
    public RectTransform goldPanel;

    public Image[] backImage;

    public Sprite[] bgSpArr_0;
    public Sprite[] bgSpArr_1;

    public GameObject buyBtn;
    public GameObject selcetBtn;

    public Text selectText;

    /// <summary>
    /// Previewed index shared by the arrows, buy and select; it is not saved and restarts at 0.
    /// </summary>
    int count;

    Prefs PF;

    /// <summary>
    /// Yellow marks an owned background that can be applied; red marks the one in use.
    /// </summary>
    Color yellowBtn = new Color(0.90588236f, 0.8509804f, 0.10980392f);
    Color redBtn = new Color(0.9254902f, 0.5686275f, 0.5686275f);

    private void Awake()
    {
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
    }
    private void Start()
    {
        count = 0;
        SelectBG();
        // Background 0 is marked owned at every start, so the default can always be selected.
        ObscuredPrefs.SetBool("ISBGBUY" + 0, true);
        ObscuredPrefs.Save();
    }

    public void PanelChange(int isbgPanel)
    {
        // Tab 0 shows items, 1 backgrounds and 2 gold; tabs 0 and 2 point the scroll view at their
        // panel, tab 1 makes the backing image almost transparent, and other values do nothing.
        switch(isbgPanel)
        {
            case 0:
                bgPanel.gameObject.SetActive(false);
                itemPanel.gameObject.SetActive(true);
                goldPanel.gameObject.SetActive(false);
                itemScroll.content = itemPanel;
                itemPanelAlpha.color = new Color(0.40784314f, 0.6901961f, 0.9254902f, 255f);
                break;
            case 1:
                bgPanel.gameObject.SetActive(true);
                itemPanel.gameObject.SetActive(false);
                goldPanel.gameObject.SetActive(false);
                itemPanelAlpha.color = new Color(0, 0, 0, 0.003921569f);
                break;
            case 2:
                bgPanel.gameObject.SetActive(false);
                itemPanel.gameObject.SetActive(false);
                goldPanel.gameObject.SetActive(true);
                itemScroll.content = goldPanel;
                itemPanelAlpha.color = new Color(0.40784314f, 0.6901961f, 0.9254902f, 255f);
                PF.GI.LastDoveCount();
                break;
            default:break;
        }
    }
   
    public void BG_Btn(bool arrow)
    {
        if(arrow)
        {
            
            // Wraps around: with 5 backgrounds, forward from 4 gives 0 and back from 0 gives 4.
            // bgSpArr_1 shares the index, so it needs at least as many sprites as bgSpArr_0.
            if (count == bgSpArr_0.Length - 1) count = 0;
            else count++;
        }
        else if(!arrow)
        {

            if (count == 0) count = bgSpArr_0.Length - 1;
            else count--;
        }
        // Preview only; SELECTBG stays unchanged until SelectBtn.
        backImage[0].sprite = bgSpArr_0[count];
        backImage[1].sprite = bgSpArr_1[count];

        // Owned and in use gives the red current label, owned but not in use the yellow apply
        // label, and not owned the buy button.
        if (ObscuredPrefs.GetBool("ISBGBUY"+count, false))
        {
            buyBtn.SetActive(false);
            selcetBtn.SetActive(true);
            if (ObscuredPrefs.GetInt("SELECTBG", 0) == count)
            {
                selcetBtn.GetComponent<Image>().color = redBtn;
                selectText.text = "현재배경";
            }
            else
            {
                selcetBtn.GetComponent<Image>().color = yellowBtn;
                selectText.text = "적용하기";
            }
        }
        else
        {
            buyBtn.SetActive(true);
            selcetBtn.SetActive(false);

        }
    }
    public void BuyBtn()
    {
        ObscuredInt diaCount = ObscuredPrefs.GetInt("DIA", 0);
        // The price is a fixed 100 of the stored DIA; below that, PF.DiaFail runs and nothing is
        // bought.
        if(diaCount >= 100)
        {
            PF.CountSub("DIA", 100);
            PF.DiaCreate();
            ObscuredPrefs.SetBool("ISBGBUY" + count, true);
            ObscuredPrefs.Save();
            buyBtn.SetActive(false);
            selcetBtn.SetActive(true);
            selcetBtn.GetComponent<Image>().color = yellowBtn;
            selectText.text = "적용하기";
            PF.SM.BuyBTN();
        }
        else
        {
            StartCoroutine(PF.DiaFail());
        }
    }
    public void SelectBtn()
    {
        // Saves the previewed index, which the images already show.
        ObscuredPrefs.SetInt("SELECTBG", count);
        ObscuredPrefs.Save();
        buyBtn.SetActive(false);
        selcetBtn.SetActive(true);
        selcetBtn.GetComponent<Image>().color = redBtn;
        selectText.text = "현재배경";
    }

    /// <summary>
    /// Applies the saved choice (default 0), replacing any preview on screen.
    /// </summary>
    public void SelectBG()
    {
        int selectBG = ObscuredPrefs.GetInt("SELECTBG", 0);
        backImage[0].sprite = bgSpArr_0[selectBG];
        backImage[1].sprite = bgSpArr_1[selectBG];
    }

    /// <summary>
    /// Redraws the preview for the current count without moving it.
    /// </summary>
    public void bgPanelOpen()
    {
        backImage[0].sprite = bgSpArr_0[count];
        backImage[1].sprite = bgSpArr_1[count];

        if (ObscuredPrefs.GetBool("ISBGBUY" + count, false))
        {
            buyBtn.SetActive(false);
            selcetBtn.SetActive(true);
            if (ObscuredPrefs.GetInt("SELECTBG", 0) == count)
            {
                selcetBtn.GetComponent<Image>().color = redBtn;
                selectText.text = "현재배경";
            }
            else
            {
                selcetBtn.GetComponent<Image>().color = yellowBtn;
                selectText.text = "적용하기";
            }
        }
    }
}
