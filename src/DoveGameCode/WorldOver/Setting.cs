/*
 * Drives the settings panel. It opens the credit and coupon panels, tints the music and effect
 * buttons to match saved flags, redeems coupon codes and toggles a low-spec mode that lowers the
 * frame rate. All of this state lives in obscured prefs, so Start rebuilds the UI from the saved
 * keys after Awake has found the shared Prefs object.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class Setting : MonoBehaviour
{
    //패널들

    public GameObject settingPanel;
    public GameObject creditPanel; //크레딧 패널
    public GameObject couponPanel;

    //BGMSFX버튼 색변경
    public Color[] btnColorArr;
    public Image colorBGM;
    public Image colorSFX;

    [SerializeField]
    private bool isBGM;
    [SerializeField]
    private bool isSfx;

    //쿠폰코드
    public Text cp_inputText;
    public Text cp_resultText;

    //저사양모드
    public Image lowImage;
    public Sprite[] lowSprite;
    private bool isLow;

    //프리퍼런스
    private Prefs PF;

    void Awake()
    {
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
    }

    void Start()
    {

        // Saved colours overwrite the inspector array, falling back to each button's current
        // colour. ColorBGM and ColorSFX use these entries to restore the tint after graying.
        btnColorArr[0] = ObscuredPrefs.GetColor("COLORBGM", colorBGM.color);
        btnColorArr[1] = ObscuredPrefs.GetColor("COLORSFX", colorSFX.color);
        ColorBGM();
        ColorSFX();
        LowCreate();
    }

    //크레딧       
    public void CreditExitBtn(bool isOnOff)
    {
        if (isOnOff == true)
        {
            creditPanel.SetActive(true);
        }
        else if (isOnOff == false)
        {
            creditPanel.SetActive(false);
        }
    }

    //배경음 껐다 켰다
    public void ColorBGM()
    {
        // This mirrors the saved flag and treats a missing key as on. It never flips the flag.
        isBGM = ObscuredPrefs.GetBool("ISBGM", true);
        if (isBGM == false)
        {
            colorBGM.color = Color.gray;
        }
        else if (isBGM == true)
        {
            colorBGM.color = btnColorArr[0];
        }

    }
    //효과음 껐다 켰다
    public void ColorSFX()
    {
        isSfx = ObscuredPrefs.GetBool("ISSFX", true);
        if (isSfx == false)
        {
            colorSFX.color = Color.gray;
        }
        else if (isSfx == true)
        {
            colorSFX.color = btnColorArr[1];
        }
    }

    //쿠폰시스템(2개)
    public void CouponPanelBtn() // 쿠폰 패널 버튼
    {
        couponPanel.SetActive(true);
    }
    public void CouponOKBtn()
    {
        // The string passed to CouponReward is also the prefs key that marks the code as used.
        if (cp_inputText.text == "eldalin")         //쿠폰 셋팅
        {
            CouponReward("eldalin", 50);
        }
        else if (cp_inputText.text == "999999999")
        {
            CouponReward("999999999", 5);
        }
        else if (cp_inputText.text == "가나다라")
        {
            CouponReward("가다나라", 30);
        }
        else if (cp_inputText.text == "500000")
        {
            CouponReward("500000", 50);
        }
        else if (cp_inputText.text == "million")
        {
            CouponReward("million", 100);
        }
        else
        {
            CouponNo();
        }
    }
    void CouponReward(string name, int count)
    {
        // Example: the first "million" entry finds no key, so it credits 100 diamonds and saves
        // the key as true. A second try reads true and only shows the already-used message.
        bool couponBool = ObscuredPrefs.GetBool(name, false);
        if (couponBool == false)
        {
            cp_resultText.text = "<color=#BB1313>다이아 " + count + "</color>개를 얻었습니다."; //보상
            ObscuredPrefs.SetBool(name, true);
            ObscuredPrefs.Save();
            PF.CountPlus("DIA", count);
            PF.DiaCreate();
        }
        else
        {
            cp_resultText.text = "<color=#BB1313>이미 사용한 쿠폰입니다.</color>";
        }
    }
    void CouponNo() // 미발동 텍스트
    {
        cp_resultText.text = "<color=#BB1313>존재하지않는 쿠폰입니다.</color>";
    }
    public void CafeLink()
    {
        Application.OpenURL("http://cafe.naver.com/eldalin");
    }
    public void FacebookLink()
    {
        Application.OpenURL("https://www.facebook.com/eldalinpage/");
    }

    //저사양모드
    public void LowOnOff()
    {
        // The saved flag is inverted. Off becomes on, with 30 fps and the second sprite. On
        // becomes off, with 50 fps and the first sprite. The new value is then saved.
        isLow = ObscuredPrefs.GetBool("ISLOW", false);
        if (isLow == false)
        {
            isLow = true;
            Application.targetFrameRate = 30;
            lowImage.sprite = lowSprite[1];
        }
        else if (isLow == true)
        {
            isLow = false;
            Application.targetFrameRate = 50;
            lowImage.sprite = lowSprite[0];
        }
        ObscuredPrefs.SetBool("ISLOW", isLow);
        ObscuredPrefs.Save();
    }

    void LowCreate()
    {
        // This uses the same mapping as LowOnOff but neither flips nor saves, so the frame rate
        // and sprite follow the stored flag when the scene starts.
        isLow = ObscuredPrefs.GetBool("ISLOW", false);
        if (isLow == true)
        {
            Application.targetFrameRate = 30;
            lowImage.sprite = lowSprite[1];
        }
        else if (isLow == false)
        {
            Application.targetFrameRate = 50;
            lowImage.sprite = lowSprite[0];
        }

    }
}
