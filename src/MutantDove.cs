/*
 * Drives the mutant dove collection book (dogam) UI. Awake finds the Prefs component and fills the
 * name, description and ability tables. Start then rebuilds the book from saved "MUTANTOPEN"
 * flags, which also turns the matching abilities on in Prefs. On first entry after the main
 * tutorial, it grants the first mutant. Per-dove data is 1-based everywhere: saved keys, tags,
 * popup numbers and nowDogamDove use n, while arrays use n - 1. The popup records which dove is
 * shown, so the change button can save that dove's look and swap the sprites of every matching
 * dove in the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Advertisements;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 둘기도감을 연결해주는 스크립트
/// </summary>
public class MutantDove : MonoBehaviour
{
    public GameObject dogamPanel;
    private ScrollRect dogamScroll;
    public RectTransform RdovePanel;
    public RectTransform RmutantPanel;

    public Sprite[] doveImage0;
    public Sprite[] doveImage1;
    public Sprite[] mutantImage0;
    public Sprite[] mutantImage1;

    public Image[] dogamBackImage;
    public Image[] dogamImage;
    public Text[] dogamText;

    public GameObject mutantDogamPopup;
    public GameObject[] mutantDogamPopupImage;
    public Text mutantDogamPopupNameText;
    public Text mutantDogamPopupExText;
    public Text mutantDogamPopupAbilityText;

    public Text mutantChangeBtnText;

    public string[] doveName;
    public string[] doveEx;
    public string[] doveAbility;

    /// <summary>
    /// 1-based number of the dove shown in the popup, set by DogamSet or DogamPopup and read by
    /// DoveChangeBtn; 0 until one of them runs.
    /// </summary>
    private ObscuredInt nowDogamDove;

    /// <summary>
    /// Scratch reference reused inside DoveChangeBtn's loop; it holds no state between calls.
    /// </summary>
    private DoveEat DE;
    private Prefs PF;

    private SpriteRenderer[] doveImage;

    void Awake()
    {
        // Awake runs before Start, so PF and the text tables below exist by the time DogamCreate
        // reads them.
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
        nowDogamDove = 0;

        // These assignments replace any values set in the Inspector; entry i describes dove i + 1,
        // and the same holds for doveEx and doveAbility.
        doveName = new string[] { "전통둘기", "빽둘기", "오리둘기", "Bee둘기", "산타둘기", "조로둘기", "샤워둘기", "칼잡이둘기", "거지둘기", "우주둘기", "알파고둘기",
        "한글둘기", "훌라후프둘기", "유령둘기", "조교둘기", "빗살무늬둘기", "어린왕자둘기", "절규둘기", "둘봇", "오락기둘기", "교통정리둘기", "HotDog둘기", "사과나무둘기",
        "호박둘기", "우체통둘기", "지폐둘기", "연구원둘기", "빌딩둘기", "천사둘기", "달님둘기", "진화공룡둘기", "침대둘기", "우유둘기", "생활계획둘기", "세탁기둘기",
        "비행기둘기", "스탠드둘기", "선풍기둘기", "샴푸둘기", "치즈스틱둘기", "달둘기", "팝콘머신둘기" };

        doveEx = new string[]
        {"한국의 미를 담은 전통둘기\n<color=#4754D7FF>[변종둘기] 둘기에게 능력이 생겼어요!\n둘기를 합치면 변종둘기가 나타납니다!</color>", "뭐든지 담을 수 있을 거 같은 빽을 든 둘기", "꿱…? 구구… 오리인 척 하는 둘기", "아무거나 먹지 않는다. 유기농 꿀을 찾아다니는 Bee둘기", "구구 잘 우는 둘기에게 선물을 주는 산타둘기",
        "힘없고 착한 사람들을 돕는다. 신분을 감추기 위해 검은 복면을 쓰고 다닌다.", "최고급 샤워기를 달았다. 수압이 끝내준다.", "신속 정확하게 뭐든 썰어버리는 주방의 전설 칼잡이 둘기", "나도 모르게 한 푼 두 푼 주고 싶은 둘기다… 마성의 매력을 가졌다.",
        "드디어 우주 최초로 태양 탐사를 마친 둘기가 탄생했다!!", "알파고를 조종하는 엄청난 인공지능 둘기", "기역니은 디귿 이제는 한글도 배우기 시작했다.", "잘록한 둘기 허리를 원하신다면! 지금 당장 훌라후프를 돌려보세요!!",
        "하나둘. 유령에 씐 둘기가 늘어난다…. 꺅!!!!!!!!!!", "유격훈련의 꽃! 8번 온몸 비틀기 99회 실시!! 구!!", "신석기 시대를 상징하는 유물 중 하나인 빗살무늬토기에 숨어든 둘기",
        "둘기왕국의 귀여움의 상징!! 모두의 사랑을 받는다.", "뭉구가 그린 걸작 절규하는 둘기의 모습을 생생히 담았다.", "둘기랜드의 평화를 지키는 둘봇으로 재탄생했다!! 도와줘요 둘봇~~~!!",
        "역시 게임은 동전 넣고 온 손가락을 사용해서 다라락다 연타치는 게 제맛!", "삑삑!!! 무단횡단 금지입니다!!! 아직 신호 안 바뀌었으니 기다리세요!!", "핫핫 뜨거운 강아지를 훈련한 둘기. 산책도 능수능란하다.", "아주 달고 맛좋은 사과가 왔어요~ 사과 떨어지니 머리 조심하세요.",
        "할로윈 파티 때 호박 분장을 했다가 호박 안에 갇혀버린 둘기", "청구서가 아닌 러브레터를 담았다. 사랑이 널리 널리 퍼지길..", "신권 9999원 지폐에는 역시! 둘기대왕이 선정되었다. 경축",
        "폭탄을 개발하다 연구원으로 뽑혔다. 어떤 신종 폭탄이 나올지 기대된다.", "24시간 불이 켜져 있는 야근의 대명사. 야근시킬 거면 야근수당 주세요", "천사둘기를 본다면 운수대통!! 좋은 일이 일어날 거예요!",
        "달님둘기를 보고 있으면 하루의 피곤함이 싹 사라진다.", "간지러워서 보니!! 뿔도 나고!! 날개도 달리고!! 짱 멋있다!!", "흔들림이 있는 침대. 둘기표 침대 *불량 아님",
        "한 모금 마시는 순간. 달콤함이 입안을 사로잡았다… 너무 맛있어", "이번 방학에는! 반드시 계획표대로 실천할 거야!!", "우수한 세탁력을 자랑하는 구구!!세탁!! 건조, 살균 기능탑재",
        "이륙합니다~!! 비둘기키우기게임 비행기모드로 실행해주세요~!!", "둘기들이들이 밤에 쫄 때 인기 만점인 스탠드 둘기", "쪼기에 최적화된 둘기 미친 듯이 쪼아댄다. *멀미가 날 수 있음.",
        "모자를 오래 써서 냄새가 날 땐!! 향기로운 999 샴푸가 필수", "모짜렐라 치즈가 듬뿍! 들어가 있는 치즈스틱둘기", "전래동화에 나오는 달 토끼는 둘기인 것으로 밝혀졌다.", "둘기들에게 최고 인기인 팝콘을 대량 생산할 수 있다."};

        doveAbility = new string[] {"첫 변종둘기 획득 보너스 다이아 10개 지급 (1회)", "모든 비둘기의 획득 깃털 +1", "비둘기 알 쿨타임 5초 감소", "둘기 최대치 +1 증가", "깃털 2배 아이템 시간 2분 증가",
        "아이템창에 있는 광고 다이아 1개증가", "다이아상자에서 나오는 다이아 10%로 2배 획득", "비둘기알에서 나오는 깃털량 증가", "모든 비둘기의 획득 깃털 +5", "변종 둘기 획득 확률 증가", "둘기 구매가격 5% 할인",
        "둘기 최대치 +1 증가", "비둘기알에서 나오는 다이아 10% 확률로 2개", "다이아상자에서 나오는 다이아 10%로 2배 획득", "자동 먹이 주기 쿨타임 10초 감소", "변종 둘기 획득 확률 증가",
        "다이아 상자 쿨타임 10초 감소", "햄스터 매직 확률 2% 증가", "깃털 2배 아이템 시간 3분 증가", "비버 타임 시간 증가", "먹이에서 더 좋은 둘기가 나올 확률 증가", "모든 비둘기의 획득 깃털 10증가",
        "먹이에서 더 좋은 둘기가 나올 확률 증가", "큐피트 쿨타임 5초 감소", "비둘기 알 쿨타임 10초 감소", "모든 비둘기의 획득 깃털 15 증가", "둘기 구매가격 5% 할인", "햄스터 매직 확률 2% 증가",
        "비버타임때 합치면 햄스터매직 확률 5% 증가", "모든 비둘기의 획득 깃털 30 증가", "둘기 구매 가격 5% 할인", "둘기 최대치 +3 증가", "햄스터 매직 확률 3% 증가", "모든 친구들 쿨타임 5초 감소",
        "모든 비둘기의 획득 깃털 60증가", "둘기 구매 가격 5% 할인", "비둘기 알 쿨타임 20초 감소", "다이아상자에서 나오는 다이아 10%로 2배 획득", "둘기 구매가격 5% 할인", "비둘기알에서 나오는 다이아 10% 확률로 2개",
        "먹이에서 더 좋은 둘기가 나올 확률 증가", "큐피트의 화살 10%로 2번 쏘기" };
    }

    // Start is called before the first frame update
    void Start()
    {
        // Must be cached before PanelChange can swap the scroll content.
        dogamScroll = dogamPanel.GetComponent<ScrollRect>();

        DogamCreate();

        // Both flags default to true when unsaved, so a fresh install does not take the
        // first-mutant branch.
        bool isTutoMutant = ObscuredPrefs.GetBool("ISTUTO", true), isTutoMutantFirst = ObscuredPrefs.GetBool("ISTUTOMUTANT", true);

        // Runs only when the main tutorial is done and the mutant intro is still pending.
        // firstDove clears ISTUTOMUTANT, so this happens once.
        if (isTutoMutant == false && isTutoMutantFirst == true)
        {
            firstDove();
        }
    }

    /// <summary>
    /// Grants 10 DIA, unlocks and activates dove 1's ability, bumps the saved mutant count, then
    /// opens dove 1's popup through PF.MD.
    /// </summary>
    void firstDove()
    {
        PF.CountPlus("DIA", 10);
        PF.DiaCreate();

        ObscuredPrefs.SetBool("ISTUTOMUTANT", false);

        PF.isAbility[0] = true;
        // Start calls DogamCreate first, so the count it saved left out dove 1, which was not open
        // yet; this adds it. For example, 0 open becomes 1.
        ObscuredPrefs.SetInt("GPGSMUTANT", ObscuredPrefs.GetInt("GPGSMUTANT", 0) + 1);

        ObscuredPrefs.SetBool("MUTANTOPEN1", true);

        ObscuredPrefs.Save();

        PF.MD.DogamSet(1);
    }

    /// <summary>
    /// Shows one panel and hides the other, then points the ScrollRect at the visible panel so
    /// scrolling moves the right content.
    /// </summary>
    public void PanelChange(bool isdovePanel)
    {
        if(isdovePanel)
        {
            RdovePanel.gameObject.SetActive(true);
            RmutantPanel.gameObject.SetActive(false);

            dogamScroll.content = RdovePanel;
        }
        else if(!isdovePanel)
        {
            RdovePanel.gameObject.SetActive(false);
            RmutantPanel.gameObject.SetActive(true);

            dogamScroll.content = RmutantPanel;
        }
    }

    /// <summary>
    /// Walks every dove prefab by index, so dogamImage, dogamText, dogamBackImage and doveName need
    /// at least PF.dovePrefab.Length entries.
    /// </summary>
    void DogamCreate()
    {
        ObscuredInt mutantCount = 0;

        for (int i = 0; i < PF.dovePrefab.Length; i++)
        {
            bool isOpen = ObscuredPrefs.GetBool("MUTANTOPEN" + (i + 1), false);
            // Also writes false for closed doves, so PF.isAbility matches the saved flags after
            // load.
            PF.isAbility[i] = isOpen;

            if (isOpen)
            {
                mutantCount += 1;
                // AbilitySwitch takes the 1-based dove number, unlike the 0-based arrays around
                // it.
                PF.AbilitySwitch(i + 1);

                dogamImage[i].gameObject.SetActive(true);
                dogamText[i].text = (i + 1) + ". " + doveName[i];
                // Only unlocked entries take raycasts, so only they can be tapped to open their
                // popup.
                dogamBackImage[i].raycastTarget = true;
            }
        }
        // Overwrites the saved count with the number of open flags, e.g. MUTANTOPEN1 and
        // MUTANTOPEN3 set gives 2.
        ObscuredPrefs.SetInt("GPGSMUTANT", mutantCount);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// Unlocks dove tagArr's book entry, then opens its popup like DogamPopup. It also calls
    /// PF.TutorialCreate(false), which DogamPanelActive balances with true on close.
    /// </summary>
    public void DogamSet(int tagArr)
    {
        nowDogamDove = tagArr;

        dogamImage[tagArr-1].gameObject.SetActive(true);
        dogamText[tagArr-1].text = tagArr + ". " + doveName[tagArr-1];
        dogamBackImage[tagArr - 1].raycastTarget = true;

        mutantDogamPopup.SetActive(true);

        mutantDogamPopupNameText.text = tagArr + ". " + doveName[tagArr-1];
        mutantDogamPopupExText.text = doveEx[tagArr-1];
        mutantDogamPopupAbilityText.text = "보유능력 : " + doveAbility[tagArr-1];

        // All popup images are hidden first, so only the selected dove's image stays visible.
        for (int i = 0; i < mutantDogamPopupImage.Length; i++)
        {
            mutantDogamPopupImage[i].gameObject.SetActive(false);
        }

        mutantDogamPopupImage[tagArr - 1].gameObject.SetActive(true);

        // The button label shows the action that DoveChangeBtn will take for this dove's saved
        // look.
        bool isMutant = ObscuredPrefs.GetBool("MUTANTDOVE" + nowDogamDove, false);

        if(isMutant == false)
        {
            mutantChangeBtnText.text = "둘기변경";
        }
        else if(isMutant == true)
        {
            mutantChangeBtnText.text = "원래대로";
        }
        PF.TutorialCreate(false);
    }

    /// <summary>
    /// Same popup fill as DogamSet, minus unlocking the entry and the tutorial call; used for
    /// entries already open.
    /// </summary>
    public void DogamPopup(int tag)
    {
        nowDogamDove = tag;

        mutantDogamPopup.SetActive(true);

        mutantDogamPopupNameText.text = tag + ". " + doveName[tag - 1];
        mutantDogamPopupExText.text = doveEx[tag - 1];
        mutantDogamPopupAbilityText.text = "보유능력 : " + doveAbility[tag - 1];

        for (int i = 0; i < mutantDogamPopupImage.Length; i++)
        {
            mutantDogamPopupImage[i].gameObject.SetActive(false);
        }

        mutantDogamPopupImage[tag - 1].gameObject.SetActive(true);

        bool isMutant = ObscuredPrefs.GetBool("MUTANTDOVE" + nowDogamDove, false);

        if (isMutant == false)
        {
            mutantChangeBtnText.text = "둘기변경";
        }
        else if (isMutant == true)
        {
            mutantChangeBtnText.text = "원래대로";
        }
    }

    public void DogamPanelActive()
    {
        mutantDogamPopup.SetActive(false);
        PF.TutorialCreate(true);
    }

    /// <summary>
    /// Flips and saves the mutant-look flag for nowDogamDove, then updates every live dove with the
    /// matching tag. For example, with nowDogamDove 3 it toggles "MUTANTDOVE3" and retints doves
    /// tagged "DOVE3" from sprite index 2.
    /// </summary>
    public void DoveChangeBtn()
    {
        bool isMutant = ObscuredPrefs.GetBool("MUTANTDOVE" + nowDogamDove, false);

        if (isMutant == false)
        {
            isMutant = true;
            mutantChangeBtnText.text = "원래대로";
        }
        else if(isMutant == true)
        {
            isMutant = false;
            mutantChangeBtnText.text = "둘기변경";
        }
        ObscuredPrefs.SetBool("MUTANTDOVE" + nowDogamDove, isMutant);
        ObscuredPrefs.Save();

        // Both the dove_0 and dove_1 sprites are swapped, so each frame or pose the dove uses
        // shows the chosen look.
        foreach(GameObject dove in PF.doveList)
        {
            if(dove.tag == ("DOVE" + nowDogamDove))
            {
                DE = dove.GetComponent<DoveEat>();

                if(isMutant == true)
                {
                    DE.dove_0.GetComponent<SpriteRenderer>().sprite = mutantImage0[nowDogamDove - 1];
                    DE.dove_1.GetComponent<SpriteRenderer>().sprite = mutantImage1[nowDogamDove - 1];
                }
                else if (isMutant == false)
                {
                    DE.dove_0.GetComponent<SpriteRenderer>().sprite = doveImage0[nowDogamDove - 1];
                    DE.dove_1.GetComponent<SpriteRenderer>().sprite = doveImage1[nowDogamDove - 1];
                }
            }
        }
    }
}
