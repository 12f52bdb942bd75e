/*
 * Keeps the dove game's shared state and screen text in step with values saved through
 * ObscuredPrefs. At startup Awake sets ability modifiers to their base values and builds the
 * per-dove tables, then Start reads saved toggles and counts, spawns the saved doves and starts
 * the egg timer. During play, DoveList pairs two doves with the same tag, tweens them together
 * and, one second later, doveDelete removes them and asks DM for the result. AbilitySwitch raises
 * the shared modifiers that other components read. The Count helpers do a read-add-save cycle on a
 * single prefs key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Central hub: other components reach the counters, toggles, modifiers and UI text through this
/// MonoBehaviour and the references below.
/// </summary>
public class Prefs : MonoBehaviour
{
	public Food FD;
	public DoveMove DM;
	public DoveBuy DB;
	public Trophy TP;
	public Panels PN;
	public SoundManager SM;
	public AdMob AD;
	public Egg EG;
	public GageBar GB;
	public Item IT;
	public MutantDove MD;
	public UnityAdsHelper UA;
	public BackGround BG;
	public GoldItem GI;
 
	public GameObject[] dovePrefab;
	/// <summary>
	/// Indexed by dove number minus one; the same value feeds the per-second feather rate in
	/// SecondCoin and the reward shown in the encyclopedia popup.
	/// </summary>
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong[] doveBuyPrice;		// 비둘기 구매 가격·

	public string[] doveName;		// 비둘기 이름


	public Text foodText;			// 발판 개수
	public Text coinText;			// 깃털 개수
	public Text diaText;			// 다이아 개수
	public Text doveCountTxt;		// 현재 비둘기 수

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt doveCount;			// 비둘기 개수
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat eatSpeed;		// 간격
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat eatSpeed2;		// 간격(항상)

	public GameObject heartPrefab;			// 큐피드 프리팹
	public GameObject HeartPos;				// 하트 프리팹
	public Image cupidOnOffImg;				// 큐피드 UI
	public Sprite[] cupidOnOffSp;			// 큐피드 스프라이트

	public Image[] dogamBackImage;		// 도감 개별 크기
	public Image[] dogamImage;			// 도감 개별 이미지
	public Text[] dogamText;			// 도감 개별 텍스트
	public GameObject dogamPopup;		// 도감 리워드 팝업
	public GameObject[] dogamPopupImage;// 도감 리워드 팝업 이미지
	public Text dogamPopupNameText;		// 도감 리워드 팝업 비둘기 이름
	public Text dogamPopupExText;		// 도감 리워드 팝업 비둘기 설명
	public Text dogamPopupCoinText;		// 도감 리워드 팝업 텍스트
	 
	public string[] doveEx;				// 비둘기 설명

	public GameObject tutoActive;		// 튜토리얼
	public GameObject eggPrefab;		// 알 프리팹
	public Transform eggTr;				// 알 랜덤 포지션 설정
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt eggCoolTime;			// 비둘기 록 생성 시간
	
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool isPanel;			// 설정 패널 사용 유무
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool isCupidStart;		// 큐피드
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool isCupidOnOff;		// 큐피드 사용 유무
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool isAdsCoin;			// 광고코인 사용 유무
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool isEgg;				// 비둘기 록 생성 유무

	/// <summary>
	/// Scratch slots for the pair found by DoveList; only slots 0 and 1 are filled before a merge
	/// starts, and doveDelete reads them one second later.
	/// </summary>
	public GameObject[] same;			// 등록 리스트
	public GameObject[] same2;		// 풍선 등록 리스트

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt nowDoveCount;   // 지금 비둘기 갯수(초당 획득 깃털 On/Off)(최대 몇개 비둘기를 가져봤는지)

	/// <summary>
	/// Every live dove, in spawn order; DoveList scans it to find pairs and doveDelete removes
	/// merged doves from it.
	/// </summary>
	[HideInInspector]
	public List<GameObject> doveList = new List<GameObject>();		// 비둘기 합체를 위한 리스트

	private GameObject newDove;		// 비둘기 생성
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt doveprefs;			// 불러올 비둘기 개수

	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt adCount;            //광고 등장 조건을위한 카운트 
	
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong coinPlus = 0;     // 코인 더 얻을 수 있는 확률
	public GameObject BOLAD;              // 박쥐 광고 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt BOLadCount;         // 박쥐 광고 카운트

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt adsDouble = 300;		// 광고 보고 10배 주기・
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt adsDia = 3;				// 광고 보고 다이아 주기

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong eggCoin = 100;		// 달걀 깨면 코인 주기

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt mutantPercent = 200;		// 비둘기 구매 변이 확률・

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt maxCountPlus = 0;			// 비둘기 통장 최대 수 증가

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt mimicPercent = 0;			// 비둘기 구매 흉내 확률

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat foodAutoMinus = 0;			// 비둘기 먹방 속도 증가

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt mimicCoolTime = 0;		// 비둘기 흉내 쿨타임 감소

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt hamsterPercent = 0;		// 비둘기 햄스터 돈 획득 확률

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt beaverTimePlus = 5;		// 비둘기 해당 비둘기 소리 시간[비버]

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt foodPercent = 0;		// 비둘기 구매 발판 확률

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt cupidMinus = 0;		// 큐피드 쿨타임 감소

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt eggTimeMinus = 0;		// 비둘기 알 락 생기는 시간 감소

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat doveBuyMinus = 0;		// 비둘기 가격 감소

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool beaverHamster = false;		// 비둘기 비버&햄스터 매칭 유무

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt allCoolTime = 0;            // 모든 쿨타임 증가

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt eggDiaPercent = 1;           // 알 깨면 얻는 다이아 개수 확률 증가

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt cupidDoublePercent = 0;     // 큐피드 확률로 함께 짝지어지는 비둘기 확률 추가

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool isMoveOnOff;              // 비둘기 이동속도 on/off
	public Image moveOnOffImg;                                                    // 비둘기 이동속도 p/b
	public Sprite[] moveOnOffSp;                                                  // 비둘기 이동속도 p/b이미지

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool isPlusOnOff;              // 증가 비둘기 on/off
	public Image plusOnOffImg;                                                    // 증가 비둘기 p/b
	public Sprite[] plusOnOffSp;                                                  // 증가 비둘기 p/b이미지

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool isFoodAutoOnOff;          // 발판 메매 on/off
	public Image foodAutoOnOffImg;                                                // 발판 메매 p/b
	public Sprite[] foodAutoOnOffSp;                                              // 발판 메매 p/b이미지

	/// <summary>
	/// Sum of buy prices of the doves on the field; shown divided by eatSpeed, so 30 with eatSpeed
	/// 3 reads as 10 per second.
	/// </summary>
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat second;				// 초당 먹는 깃털
	public Text secondText;                                                         // 초당 먹는 깃털 텍스트

	/// <summary>
	/// Sized in Awake to the price table length, one flag per dove; DoveCountText reads indices 3,
	/// 11 and 31, which match dove numbers 4, 12 and 32, the cases in AbilitySwitch that raise
	/// maxCountPlus.
	/// </summary>
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool[] isAbility;			// 비둘기 능력 적용 유무
	/// <summary>
	/// World position of the screen's top-right corner; spawn code picks x between -pos.x+1 and
	/// pos.x-1, keeping one unit away from both sides.
	/// </summary>
	public Vector2 pos;							// 화면 월드 포지션
	 
	/// <summary>
	/// Dark gray that the coin, diamond and dove-count flash coroutines return to.
	/// </summary>
	Color newColor = new Color(50f/255f, 50f/255f, 50f/255f);

	/// <summary>
	/// Must run before any DoveCountText call, since that method indexes isAbility, which is only
	/// allocated here.
	/// </summary>
	void Awake()
	{
		
		
		// Sets most ability modifiers back to base regardless of Inspector values; AbilitySwitch
		// then adds to or replaces these bases.
		coinPlus = 0;
		adsDouble = 300;
		adsDia = 3;
		eggCoin = 100;
		mutantPercent = 200;
		maxCountPlus = 0;
		mimicPercent = 0;
		foodAutoMinus = 0;
		mimicCoolTime = 0;
		hamsterPercent = 0;
		beaverTimePlus = 5;
		foodPercent = 0;
		cupidMinus = 0;
		eggTimeMinus = 0;
		doveBuyMinus = 0;
		beaverHamster = false;
		allCoolTime = 0;
		// Stops the device screen from dimming while the game is open.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		ArrCreate();
		// ArrCreate must come first, because the array length is taken from the price table it
		// builds (42 entries).
		isAbility = new CodeStage.AntiCheat.ObscuredTypes.ObscuredBool[doveBuyPrice.Length];

	   
	}

	/// <summary>
	/// Start order matters: toggles and sprites first, then saved doves, then the text fields,
	/// tutorial, speed and egg timer.
	/// </summary>
	void Start()
	{

		// Needs Camera.main, so this runs in Start and before DoveCreate uses pos for spawn
		// points.
		pos = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));

		same = new GameObject[5];
		same2 = new GameObject[5];

		doveCount = 0;
		nowDoveCount = 0;
		second = 0;

		isPanel = true;
		isCupidStart = false;
		isAdsCoin = false;
		isEgg = false;

		// Each toggle defaults to on when nothing is saved; the image is swapped only in the off
		// case, so the on state keeps the sprite already set on the image.
		isCupidOnOff = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("CUPIDONOFF", true);

		if (!isCupidOnOff)
			cupidOnOffImg.sprite = cupidOnOffSp[1];

		isMoveOnOff = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("MOVEONOFF", true);

		if (!isMoveOnOff)
			moveOnOffImg.sprite = moveOnOffSp[1]; 
		
		isPlusOnOff = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("PLUSONOFF", true);

		if (!isPlusOnOff)
			plusOnOffImg.sprite = plusOnOffSp[1]; 
		
		isFoodAutoOnOff = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("FOODAUTOONOFF", true);

		if (!isFoodAutoOnOff)
			foodAutoOnOffImg.sprite = foodAutoOnOffSp[1]; 
		
		// Rebuilds the saved flock; every spawned dove also adds to second and to doveCount.
		DoveCreate();

		//Food.CS->FoodCreate.CS
		FoodCreate();
		
		//Prefs.CS->DoveCountText.CS
		DoveCountText();

		//Prefs.CS->CoinCreate.CS
		CoinCreate();

		//Prefs.CS->DiaCreate.CS
		DiaCreate();
		 
		//Prefs.CS->Dogamcreate.CS
		DogamCreate();

		// 튜토리얼 Create
		TutorialCreate();

		//이전 설정 속도 불러오기
		eatSpeed = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("EATSPEED", 3f);

		//항상 기본 속도
		eatSpeed2 = 0.3f;

		// 알 코루틴
		StartCoroutine(EggCreate());

		// The egg coroutine waits its cooldown first, so hiding the egg right after starting it
		// leaves it hidden until the timer fires.
		eggPrefab.SetActive(false);

		// Runs once per install: the flag defaults to true, and clearing and saving it stops the
		// grant from repeating.
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("firstRewoard", true))
		{
			// Sets the stored count to 5 rather than adding to it, then refreshes the text and
			// lets FD reset from the new value.
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("FOODCOUNT", 5);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("firstRewoard", false);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
			FoodCreate();
			FD.FoodReset();
		}

		// nowDoveCount holds the highest unlocked dove number, so the per-second text appears once
		// dove 15 or above has been found.
		if (nowDoveCount >= 15)
			secondText.gameObject.SetActive(true);
	}

	// 배열 가격부분
	void ArrCreate()
	{
		// Forty-two prices, names and descriptions, one per dove number; all three tables are
		// indexed by dove number minus one.
		doveBuyPrice = new CodeStage.AntiCheat.ObscuredTypes.ObscuredLong[]{
			1, 2, 3, 4, 6, 9, 13, 19, 28, 41,
			60, 88, 129, 189, 277, 406, 595, 872, 1278, 1873,
			2745, 4023, 5896, 8641, 12664, 18560, 27201, 39865, 58425, 85626,
			125491, 183916, 269542, 395033, 578949, 848491, 1243524, 1822473, 2670964, 3914488, 5736961, 8407925
		};

		doveName = new string[]{
			"둘기", "백둘기", "닭둘기", "비둘기", "눈둘기", "도둑둘기", "반신욕둘기", "쉐프둘기", "둘기대왕", "부스터둘기",
			"체스둘기", "숫자둘기", "근육둘기", "지니둘기", "행군둘기", "스핑크스둘기", "프린세스둘기", "둘나리자", "로봇둘기", "조이스틱둘기",
			"신호등둘기", "핫도그둘기", "화분둘기", "당근둘기", "맨홀둘기", "동전둘기", "폭탄둘기", "비상구둘기", "산신령둘기", "햇님둘기",
			"아기공룡둘기", "베개둘기", "바나나둘기", "시계둘기", "빨래둘기", "헬리콥터둘기", "전구둘기", "부채둘기", "모자둘기", "립스틱둘기", "별똥별둘기", "팝콘둘기"
		};

		doveEx = new string[]{
			"가장 전형적인 비둘기 언제 어디서나 볼 수 있다",
			"고운 빛깔을 자랑하는 백둘기",
			"토실토실한 게 닭인지 비둘기인지 구별이 안 되는 닭둘기 먹는 걸 좋아한다.",
			"비를 좋아하지만 비 맞는 건 싫어하는 비(Rain)둘기",
			"눈밭을 신나게 뛰어다니다가 눈둘기가 되어버렸다.",
			"머리가 좋아지면서 잔머리도 좋아진 둘기 은행이나 빈집에서 출현",
			"반신욕의 참맛을 알아버린 둘기 항상 목욕탕에 있다.",
			"맛집 리뷰 평점 4.9에 빛나는 스타쉐프둘기.",
			"전설의 둘기 대왕 역사책에서 볼 수 있다.",
			"날기 귀찮아하는 둘기가 개발한 부스터",
			"영리하기로 소문난 둘기, 체스판 알파고를 만나보는 게 소원이다.",
			"둘기도 이제 숫자 공부를 하기 시작했다... 1..2..3",
			"핫둘핫둘 날씬한 몸매를 원하십니까? 당신도 할 수 있어요!!",
			"램프에서도 둘기가 등장한다. 램프를 쓰다듬으면 출현. 소원을 말해봐",
			"둘기도 국방의 의무를 지키는 시대가 왔다. 행군은 필수",
			"사자와 사람의 형상이 아닌 둘기와 사자의 형상을 한 불가사의다.",
			"둘기왕국의 하나뿐인 공주이자 후계자이다.",
			"르네상스 시대를 대표하는 작품이다. 둘브르 박물관에 전시되어 있다.",
			"현대기술의 발전을 보여주는 로봇둘기, 아직 개발 중이라 쪼는 동작만 가능.",
			"게임은 역시 조이스틱으로 해야 제맛.",
			"항상 열심히 일한다. 무단횡단이 제일 힘 빠지게 한다…..",
			"핫도그를 몰래 먹다가 들키지 않기 위해 핫도그가 되어버렸다.",
			"식목일날 태어난 둘기 아름다운 자태가 인상적이다",
			"날 좋아하니? 당근!!!! 날 사랑하니? 당근!!!!!!!!!!!!!",
			"수줍음이 많아 맨홀로 숨어 버렸다.",
			"둘기가 그려진 곳이 앞인지 뒤인지 항상 헷갈린다….",
			"통구이가 되고 싶다면 폭탄 버튼을 누르자",
			"비상시엔 비상구둘기를 따라가자",
			"구름을 타고 다니며 가끔 연못에 출몰한다. 운이 좋으면 금도끼를 받을지도….",
			"하루의 시작과 끝을 알리는 햇님둘기.",
			"요리보고 조리 봐도 둘기~~둘기~~~",
			"최고급 비둘기 깃털로 만든 베개 요즘 비둘기 둥지 필수템!",
			"까보기 전까진 모른다. 비둘기일까? 바나나일까?",
			"9시만 되면 구구구구구구구구구 시간을 알려준다.",
			"빨래 끝~~~~난 줄 알았지!???",
			"현재 상공 999미터!!! 전방에 비둘기 떼 등장!! 조심하세요~!",
			"둘디슨이 발명한 전구이다. 전구의 구는 둘기의 울음소리를 따왔다고 한다.",
			"부채 사용법을 몰라 폈다 접었다 하는둘기… 펴고 흔들어야 시원한데..",
			"모자를 크게 쓰는 게 유행이라 해서 주문했는데 너무 큰게왔다.",
			"부리를 돋보이게 하는 색과 먹이를 쪼아도 지워지지 않는 지속력!!!",
			"별똥별 둘기는 떨어지는 게 너무 무서운데 사람들은 소원을 빈다.",
			"옥수수둘기가 팝콘 둘기가 되었다. 엄청나게 맛있다!!!"
		};

	}
	// 비둘기 POS + Count + 저장된 비둘기 불러오기
	void DoveCreate()
	{
		// for문 비둘기 프리팹의 총 길이 만큼
		for (int i = 0; i < dovePrefab.Length; i++)
		{
			// LoadRootDoveInt : i + 1[1~16] = prefs[DOVE1개 or prefs[DOVE2개 or prefs[DOVE3개..
			doveprefs = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("DOVE" + (i + 1), 0);

			// for문 LoadRootDoveInt 만큼 다시 돌리기(저장된 횟수만큼 다시 생성됨)
			for (int j = 0; j < doveprefs; j++)
			{
				// Random.Range on floats includes both ends, so a dove can land exactly one unit
				// inside either edge.
				float pos0 = Random.Range(-pos.x + 1, pos.x - 1);
				float pos1 = Random.Range(-pos.y + 1, pos.y - 1);

				// 비둘기 배열의 [i번 째]번호의 포지션[랜덤으로]
				newDove = Instantiate(dovePrefab[i], new Vector2(pos0, pos1), Quaternion.identity);

				// Adds the price of prefab i to the feather rate; for example two saved DOVE3
				// doves add 3 each, so second grows by 6.
				SecondCoin(true, i);
				// 생성된 비둘기들을 비둘기 리스트에 하나씩 추가
				doveList.Add(newDove);
				// 비둘기 개수 증가
				doveCount++;
				// 텍스트 작동
				DoveCountText();
			}
		}
	}

	// 초당 깃털 계산식
	public void SecondCoin(bool plus, int dove)
	{
		// A merge takes two doves of one kind off the field, so the minus branch subtracts twice
		// the price: merging two dove-3s (price 3) lowers second by 6.
		if (plus)
			second += doveBuyPrice[dove];
		else
			second -= doveBuyPrice[dove] * 2;

		SecondText();
	}

	// 초당 깃털 텍스트
	public void SecondText()
	{
		// A stored purchase bonus above zero is shown as an extra percentage suffix; the base
		// figure is second divided by eatSpeed in both branches.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredInt secondBuy = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("SECONDBUY", 0);

		if (secondBuy >= 1)
			secondText.text = "초당 획득 깃털 :" + (second / eatSpeed).ToString() + " + " + secondBuy + "%";
		else
			secondText.text = "초당 획득 깃털 :" + (second / eatSpeed).ToString();
	}

	// 현재 비둘기 수/최대 비둘기 수
	public void DoveCountText()
	{
		// Maximum defaults to 5 when nothing is saved; the "+maxCountPlus" suffix is added only
		// when one of the three capacity abilities is active.
		doveCountTxt.text = doveCount.ToString() + " / " + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("DOVEMAXCOUNT", 5);

		if (isAbility[3] || isAbility[11] || isAbility[31])
			doveCountTxt.text = doveCount.ToString() + " / " + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("DOVEMAXCOUNT", 5) + "+" + maxCountPlus;
	}

	// 코인 개수
	public void CoinCreate()
	{
		// The "n0" format adds group separators and no decimals, so 1234567 shows as 1,234,567.
		coinText.text = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetLong("COIN", 0).ToString("n0");
	}

	// 다이아 개수
	public void DiaCreate()
	{
		// Same format as CoinCreate, applied to the saved diamond count.
		diaText.text = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("DIA", 0).ToString("n0");
	}

	// 발판 개수/최대 발판 수
	public void FoodCreate()
	{
		// Shows current over maximum in brackets, such as "(3 / 5)"; the maximum defaults to 5.
		foodText.text = "(" + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("FOODCOUNT", 0) + " / " + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("FOODMAXCOUNT", 5) + ")";
	}
	/// <summary>
	/// Read-add-save on a long key; a missing key counts as 0, and Save is called on each change so
	/// the value survives a quit.
	/// </summary>
	public void CountPlusLong(string tag, long num)
	{
		long count = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetLong(tag, 0);
		count += num;

		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetLong(tag, count);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
	}
	/// <summary>
	/// No lower bound is applied, so callers check the balance first; subtracting more than is
	/// stored leaves a negative value.
	/// </summary>
	public void CountSubLong(string tag, long num)
	{
		long count = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetLong(tag, 0);
		count -= num;

		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetLong(tag, count);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
	}

	/// <summary>
	/// Int version of CountPlusLong; in C#'s default unchecked context a sum past int.MaxValue
	/// wraps around.
	/// </summary>
	public void CountPlus(string tag, int num)
	{
		int count = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(tag, 0);
		count += num;

		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(tag, count);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
	}
	/// <summary>
	/// Like CountSubLong, nothing stops the stored int from going below zero.
	/// </summary>
	public void CountSub(string tag, int num)
	{
		int count = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(tag, 0);
		count -= num;

		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(tag, count);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
	}

	/// <summary>
	/// Overwrites the key with num and saves at once; DogamSet uses it to record the highest dove
	/// number.
	/// </summary>
	public void GPGSChange(string name, int num)
	{
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(name, num);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
	}

	/// <summary>
	/// Each toggle flips its flag, shows sprite 1 for off and sprite 0 for on, and saves the state
	/// under the key Start reads.
	/// </summary>
	public void MoveOnOff()
	{
		if (isMoveOnOff)
		{
			isMoveOnOff = false;
			moveOnOffImg.sprite = moveOnOffSp[1];
		}
		else if (!isMoveOnOff)
		{
			isMoveOnOff = true;
			moveOnOffImg.sprite = moveOnOffSp[0];
		}

		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("MOVEONOFF", isMoveOnOff);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
	}

	public void PlusOnOff()
	{
		if (isPlusOnOff)
		{
			isPlusOnOff = false;
			plusOnOffImg.sprite = plusOnOffSp[1];
		}
		else if (!isPlusOnOff)
		{
			isPlusOnOff = true;
			plusOnOffImg.sprite = plusOnOffSp[0];
		}

		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("PLUSONOFF", isPlusOnOff);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
	}
	

	public void FoodAutoOnOff()
	{
		if (isFoodAutoOnOff)
		{
			isFoodAutoOnOff = false;
			foodAutoOnOffImg.sprite = foodAutoOnOffSp[1];
		}
		else if (!isFoodAutoOnOff)
		{
			isFoodAutoOnOff = true;
			foodAutoOnOffImg.sprite = foodAutoOnOffSp[0];
		}

		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("FOODAUTOONOFF", isFoodAutoOnOff);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
	}

	/// <summary>
	/// Turning this off also stops merging, since DoveList and DoveListDouble return at once while
	/// isCupidOnOff is false.
	/// </summary>
	public void CupidOnOff()
	{
		if (isCupidOnOff)
		{
			isCupidOnOff = false;
			cupidOnOffImg.sprite = cupidOnOffSp[1];
		}
		else if (!isCupidOnOff)
		{
			isCupidOnOff = true;
			cupidOnOffImg.sprite = cupidOnOffSp[0];
		}

		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("CUPIDONOFF", isCupidOnOff);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
	}

	// 비둘기 오브젝트 리스트 만들어서 오름차순으로 정렬하고 합체시키기
	public void DoveList()
	{
		// Starts at most one merge per call (plus an optional second pair), and returns after the
		// first matching pair is found.
		if (!isCupidOnOff)
			return;

		// Dove numbers parsed from every tag, duplicates kept, then sorted so the lowest-level
		// pairs are tried first.
		List<int> tagNums = new List<int>();
		if (doveCount != 0)
		{
			//Prefs.CS->DoveCreate.CS
			foreach (GameObject dove in doveList)
			{
				// Tags hold "DOVE" plus one or two digits: "DOVE12" has length 6 and yields 12,
				// "DOVE7" has length 5 and yields 7.
				if(dove.tag.Length > 5)
					tagNums.Add(int.Parse(dove.tag.Substring(4, 2)));
				else
					tagNums.Add(int.Parse(dove.tag.Substring(4)));
			}

			// 오름차순
			tagNums.Sort();

			// count restarts for each number, so only two doves that share one tag can fill
			// same[0] and same[1].
			for (int i = 0; i < tagNums.Count; i++)
			{
				int count = 0;
				foreach (GameObject dove in doveList)
				{
					// DOVE42 is skipped, so dove 42 never pairs.
					if (dove.tag == "DOVE" + tagNums[i] && dove.tag != "DOVE42")
					{
						// 카운트 0번에 위 CS의 태그가 같은 비둘기의 오브젝트를 불러와 순차적으로 같은 비둘기 저장
						same[count] = dove.gameObject;
						count++;
						// Second match found: same[0] and same[1] now hold two distinct doves with
						// this tag.
						if (count == 2) // 0 : 1, 1 : 2
						{
							// Random.Range with ints excludes the upper bound, giving 1 to 100;
							// with cupidDoublePercent 10 only rolls 1 to 9 pass, so about 9
							// percent, and 0 never passes.
							if (Random.Range(1, 101) < cupidDoublePercent)
								DoveListDouble(same[0], same[1]);

							isCupidStart = true;

							same[0].GetComponent<DoveEat>().isCupid = true;
							same[1].GetComponent<DoveEat>().isCupid = true;							

							// Meeting point: x keeps one unit from both sides and y stays between
							// -3.5 and 3.
							float randX = Random.Range(-pos.x + 1, pos.x - 1);
							float randY = Random.Range(-3.5f, 3f);

							// Killing running tweens first keeps earlier moves from fighting the
							// one-second move to the meeting point.
							same[0].transform.DOKill();
							same[1].transform.DOKill();

							same[0].transform.DOMove(new Vector2(randX, randY), 1f);
							same[1].transform.DOMove(new Vector2(randX, randY), 1f);

							// The heart effect lives for one second, as long as the move.
							GameObject heartPos = Instantiate(HeartPos, new Vector2(randX, randY), Quaternion.identity);
							Destroy(heartPos, 1f);

							// Passes the zero-based index of the paired doves' own prefab;
							// doveDelete runs after the doves arrive.
							StartCoroutine(doveDelete(same, tagNums[i] - 1, new Vector2(randX, randY)));

							// Returning here ends both loops, so the rest of the list waits for
							// the next call.
							return;

						}
					}
				}
			}
		}
	}

	// 비둘기 오브젝트 리스트 만들어서 오름차순으로 정렬하고 합체시키기
	public void DoveListDouble(GameObject same0, GameObject same1)
	{
		// Same search as DoveList, except the two doves already chosen by DoveList are excluded so
		// a different pair is found.
		if (!isCupidOnOff)
			return;

		List<int> tagNums = new List<int>();
		if (doveCount != 0)
		{
			//Prefs.CS->DoveCreate.CS
			foreach (GameObject dove in doveList)
			{
				if (dove.tag.Length > 5)
					tagNums.Add(int.Parse(dove.tag.Substring(4, 2)));
				else
					tagNums.Add(int.Parse(dove.tag.Substring(4)));
			}

			// 오름차순
			tagNums.Sort();

			for (int i = 0; i < tagNums.Count; i++)
			{
				int count = 0;
				foreach (GameObject dove in doveList)
				{
					// Excluding same0 and same1 stops the first pair from being chosen again.
					if (dove.tag == "DOVE" + tagNums[i] && dove.tag != "DOVE42" && dove != same0 && dove != same1)
					{
						// 카운트 0번에 위 CS의 태그가 같은 비둘기의 오브젝트를 불러와 순차적으로 같은 비둘기 저장
						same2[count] = dove.gameObject;
						count++;
						if (count == 2) // 0 : 1, 1 : 2
						{
							isCupidStart = true;

							same2[0].GetComponent<DoveEat>().isCupid = true;
							same2[1].GetComponent<DoveEat>().isCupid = true;

							float randX = Random.Range(-pos.x + 1, pos.x - 1);
							float randY = Random.Range(-3.5f, 3f);

							same2[0].transform.DOKill();
							same2[1].transform.DOKill();

							same2[0].transform.DOMove(new Vector2(randX, randY), 1f);
							same2[1].transform.DOMove(new Vector2(randX, randY), 1f);

							GameObject heartPos = Instantiate(HeartPos, new Vector2(randX, randY), Quaternion.identity);
							Destroy(heartPos, 1f);

							// Uses same2, so its pair does not overwrite the first pair stored in
							// same.
							StartCoroutine(doveDelete(same2, tagNums[i] - 1, new Vector2(randX, randY)));

							return;

						}
					}
				}
			}
		}
	}

	// 비둘기 오브젝트 삭제 및 생성
	IEnumerator doveDelete(GameObject[] sameArr, int dovePrefab, Vector2 dovePos)
	{
		// One second matches the DOMove time, so the doves are removed once they reach the meeting
		// point.
		yield return new WaitForSeconds(1f);

		// Subtracts twice the price of this prefab index, once for each dove leaving.
		SecondCoin(false, dovePrefab);

		SM.Cupid();
		// Both merged doves leave this list and DM's tracking before the result is created.
		doveList.Remove(sameArr[0].gameObject);
		doveList.Remove(sameArr[1].gameObject);

		DM.RemoveDove(sameArr[0].gameObject);
		DM.RemoveDove(sameArr[1].gameObject);

		// Read on each merge, so a change to the stored flag applies to the next merge.
		bool isFireDove = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("ISFIREDOVE", false);

		if (isFireDove)
		{
			// FireDove is tried first, and NewDove runs only when it returns false; with the flag
			// off NewDove runs directly.
			if (!DM.FireDove(dovePrefab, dovePos))
				DM.NewDove(dovePrefab, heartPrefab, dovePos);
		}
		else
			DM.NewDove(dovePrefab, heartPrefab, dovePos);

	}

	// 도감 사진 획득
	public void DogamSet(string tag)
	{
		// Parses the tag the same way DoveList does, giving the 1-based dove number.
		int tagInt = 0;

		if (tag.Length > 5)
			tagInt = int.Parse(tag.Substring(4, 2));
		else
			tagInt = int.Parse(tag.Substring(4));

		// Overwrites with this dove's number and saves it under GPGSDOVECOUNT.
		nowDoveCount = tagInt;

		GPGSChange("GPGSDOVECOUNT", nowDoveCount);

		// Unlocks the encyclopedia slot: image shown, numbered name written, and the back image
		// made clickable.
		dogamImage[tagInt - 1].gameObject.SetActive(true);
		dogamText[tagInt - 1].text = tagInt + ". " + doveName[tagInt - 1];
		dogamBackImage[tagInt - 1].raycastTarget = true;

		dogamPopup.SetActive(true);
		dogamPopupNameText.text = tagInt + ". " + doveName[tagInt - 1];
		dogamPopupExText.text = doveEx[tagInt - 1];
		dogamPopupCoinText.text = "획득 깃털 : " + doveBuyPrice[tagInt - 1] + "개";

		// All popup images are hidden first so only the new dove's image stays visible.
		for (int i = 0; i < dogamPopupImage.Length; i++)
		{
			dogamPopupImage[i].gameObject.SetActive(false);
		}

		dogamPopupImage[tagInt - 1].gameObject.SetActive(true);

		// 도감 누르면 해당 튜토리얼 Start
		// 튜토리얼 Create.CS
		TutorialCreate(false);

		// Same check as in Start: the per-second text appears from dove 15 on.
		if (nowDoveCount >= 15)
			secondText.gameObject.SetActive(true);
	}

	// 도감 이미지 정보 불러오기
	void DogamCreate()
	{
		// Restores unlocked slots from the BOOLDOVE flags, numbered from 1.
		for (int i = 0; i < dovePrefab.Length; i++)
		{
			bool token = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("BOOLDOVE" + (i + 1).ToString(), false);
			if (token)
			{
				//Dogam.CS->Createdogam.CS
				dogamImage[i].gameObject.SetActive(true);
				dogamText[i].text = i + 1 + ". " + doveName[i];
				dogamBackImage[i].raycastTarget = true;
				// The loop runs upward, so nowDoveCount ends at the highest unlocked number; with
				// BOOLDOVE1 to BOOLDOVE7 set it becomes 7.
				nowDoveCount = i + 1;

			}
		}
	}

	// 도감 팝업
	public void DogamPopup(int tag)
	{
		// tag is the 1-based dove number; unlike DogamSet, this only shows the popup and changes
		// no saved state.
		dogamPopup.SetActive(true);
		dogamPopupNameText.text = tag + ". " + doveName[tag - 1];
		dogamPopupExText.text = doveEx[tag - 1];
		dogamPopupCoinText.text = "획득 깃털 : " + doveBuyPrice[tag - 1] + "개";

		for (int i = 0; i < dogamPopupImage.Length; i++)
		{
			dogamPopupImage[i].gameObject.SetActive(false);
		}

		dogamPopupImage[tag - 1].gameObject.SetActive(true);
	}

	public void DogamPanelActive()
	{
		// 도감 튜토리얼이 보여야 할 수 있도록 함
		// 튜토리얼 Create.CS
		dogamPopup.SetActive(false);
		// Closing the popup checks the tutorial again, which can show it or start the delayed tip.
		TutorialCreate();
	}

	// 코인 부족 시 코인 컬러 변환
	public IEnumerator CoinFail()
	{
		// Flashes red twice over about 0.3 seconds and ends on the dark gray; callers run it with
		// StartCoroutine.
		coinText.color = Color.red;

		yield return new WaitForSeconds(0.1f);

		coinText.color = newColor;

		yield return new WaitForSeconds(0.1f);

		coinText.color = Color.red;

		yield return new WaitForSeconds(0.1f);

		coinText.color = newColor;
	}

	// 다이아 부족 시 다이아 컬러 변환
	public IEnumerator DiaFail()
	{
		diaText.color = Color.red;

		yield return new WaitForSeconds(0.1f);

		diaText.color = newColor;

		yield return new WaitForSeconds(0.1f);

		diaText.color = Color.red;

		yield return new WaitForSeconds(0.1f);

		diaText.color = newColor;
	}

	// 비둘기 한계 넘었을 시 비둘기 개수 컬러 변환
	public IEnumerator DoveFail()
	{
		doveCountTxt.color = Color.red;

		yield return new WaitForSeconds(0.1f);

		doveCountTxt.color = newColor;

		yield return new WaitForSeconds(0.1f);

		doveCountTxt.color = Color.red;

		yield return new WaitForSeconds(0.1f);

		doveCountTxt.color = newColor;
	}

	// 발판 부족 시 텍스트 컬러 변환
	public IEnumerator FoodFail()
	{
		// Same pattern, but the food text returns to white rather than dark gray.
		foodText.color = Color.red;

		yield return new WaitForSeconds(0.1f);

		foodText.color = Color.white;

		yield return new WaitForSeconds(0.1f);

		foodText.color = Color.red;

		yield return new WaitForSeconds(0.1f);

		foodText.color = Color.white;
	}

	// 알 다시/ 생성 코루틴
	public void StartEgg()
	{
		// Lets other components restart the egg timer.
		StartCoroutine(EggCreate());
	}

	// 알 생성 코루틴
	public IEnumerator EggCreate()
	{
		// Cooldown is re-read from prefs on each run, default 100 seconds, minus eggTimeMinus: 100
		// minus 5 and 10 leaves 85 seconds.
		eggCoolTime = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("EGGCOOLTIME", 100);
		eggCoolTime -= eggTimeMinus;

		yield return new WaitForSeconds(eggCoolTime);

		// isEgg stops a second egg while one is already out.
		if (!isEgg)
		{
			isEgg = true;
			// Random spot with the same bounds used for the merge meeting point.
			float randX = Random.Range(-pos.x + 1, pos.x - 1);
			float randY = Random.Range(-3.5f, 3f);
			eggTr.position = new Vector2(randX, randY);
			eggPrefab.SetActive(true);
		}
	}

	// 튜토리얼 생성
	public void TutorialCreate(bool isTuto = true)
	{
		//튜토리얼 불러오기
		int token = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("TUTORIAL", 0);
		// Stages 0 to 5 show the tutorial; higher stages start the 45-second tip only when the
		// tutorial is not already shown.
		if ((token >= 0) && (token < 6))
		{
			tutoActive.SetActive(true);
		}
		else if (!tutoActive.activeSelf)
			StartCoroutine(Tip());

		// Called with false from DogamSet: the tutorial is hidden, and from stage 5 on the tip
		// timer is started.
		if (!isTuto)
		{
			tutoActive.SetActive(false);
			if(token >= 5)
				StartCoroutine(Tip());
		}
	}

	// 45초 후에 푸드 버튼을 사용하지 않는 유저의 경우 나타나는 튜토리얼
	IEnumerator Tip()
	{
		// After 45 seconds the tutorial shows again unless the encyclopedia popup is open.
		yield return new WaitForSeconds(45f);

		if (!dogamPopup.activeSelf)
			tutoActive.SetActive(true);
		
	}

	//애드몹 광고 출력 카운트
	public void AdMobCount()
	{
		// Every tenth call acts; of those, ten show the AdMob ad and the eleventh shows BOLAD, so
		// BOLAD appears once in 110 calls.
		adCount++;

		// Both counters live only in memory and are not saved to prefs.
		if (adCount >= 10)
		{
			adCount = 0;

			if (BOLadCount >= 10)
			{
				BOLadCount = 0;
				BOLAD.SetActive(true);
			}
			else
			{
				AD.AddmobShow();
				BOLadCount++;
			}
		}
	}

	//BOL 광고 출력
	public void BOLLink()
	{
		// Opens an external store page through Application.OpenURL.
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.EldaLin.BOG");
	}
	// 비둘기 추가 능력
	public void AbilitySwitch(int doveNum)
	{
		// Applies one dove's bonus. Cases that add stack if called again for the same number,
		// while cases that assign (4 diamonds, egg coin 110, beaver time 7) don't. There is no
		// case for 1 or 29, so those numbers change nothing.
		switch (doveNum)
		{
			//2
			case 2:
				coinPlus += 1;        //비둘기 약50%, 유저 70%정도일 듯
				break;

			//3
			case 3:
				eggTimeMinus += 5;			//처음 5%, 95회 구매 시 50% 수준으로 달걀 소환시간이 감소함
				break;

			//4
			case 4:
				maxCountPlus += 1;
				DoveCountText();				//비둘기 구매 시 현재 갖고 있는 비둘기 수 +1
				break;

			//5
			case 5:
				adsDouble += 120;
				// The stored ad timer is shown if one exists; otherwise the raised adsDouble, 420
				// after this case alone, is the default.
				UA.TextCreate(0, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("ADSTIMECOUNT" + 0, adsDouble));
				break;

			//6
			case 6:
				adsDia = 4;
				// Only the display default is 300 here; adsDia itself becomes 4.
				UA.TextCreate(1, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("ADSTIMECOUNT" + 1, 300));
				break;

			//7
			case 7:
				mimicPercent += 10;
				break;

			//8
			case 8:
				eggCoin = 110;
				break;

			//9
			case 9:
				coinPlus += 5;
				break;

			//10
			case 10:
				mutantPercent -= 40;
				break;

			//11
			case 11:
				// Each discount adds 0.05; with all five discount doves (11, 27, 31, 36, 39) the
				// total is 0.25, and every buy button's price text is redrawn.
				doveBuyMinus += 0.05f;
				for (int i = 0; i < dovePrefab.Length; i++)
					DB.DoveBuyText(i);
				break;

			//12
			case 12:
				maxCountPlus += 1;
				DoveCountText();
				break;

			//13
			case 13:
				eggDiaPercent += 10;
				break;

			//14
			case 14:
				mimicPercent += 10;
				break;

			//15
			case 15:
				foodAutoMinus += 10;
				break;

			//16
			case 16:
				mutantPercent -= 60;
				break;

			//17
			case 17:
				mimicCoolTime += 10;
				break;

			//18
			case 18:
				hamsterPercent += 2;
				break;

			//19
			case 19:
				adsDouble += 180;
				UA.TextCreate(0, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("ADSTIMECOUNT" + 0, adsDouble));
				break;

			//20
			case 20:
				beaverTimePlus = 7;
				break;

			//21
			case 21:
				foodPercent++;
				break;

			//22
			case 22:
				coinPlus += 10;
				break;

			//23
			case 23:
				foodPercent++;
				break;

			//24
			case 24:
				cupidMinus += 5;
				break;

			//25
			case 25:
				eggTimeMinus += 10;
				break;

			//26
			case 26:
				coinPlus += 15;
				break;

			//27
			case 27:
				doveBuyMinus += 0.05f;
				for (int i = 0; i < dovePrefab.Length; i++)
					DB.DoveBuyText(i);
				break;

			//28
			case 28:
				hamsterPercent += 2;
				break;

			//30
			case 30:
				coinPlus += 30;
				break;

			//31
			case 31:
				doveBuyMinus += 0.05f;
				for (int i = 0; i < dovePrefab.Length; i++)
					DB.DoveBuyText(i);
				break;

			//32
			case 32:
				maxCountPlus += 3;
				DoveCountText();
				break;

			//33
			case 33:
				hamsterPercent += 3;
				break;

			//34
			case 34:
				allCoolTime += 5;
				break;

			//35
			case 35:
				coinPlus += 60;
				break;

			//36
			case 36:
				doveBuyMinus += 0.05f;
				for (int i = 0; i < dovePrefab.Length; i++)
					DB.DoveBuyText(i);
				break;

			//37
			case 37:
				eggTimeMinus += 20;
				break;

			//38
			case 38:
				mimicPercent += 10;
				break;

			//39
			case 39:
				doveBuyMinus += 0.05f;
				for (int i = 0; i < dovePrefab.Length; i++)
					DB.DoveBuyText(i);
				break;

			//40
			case 40:
				eggDiaPercent += 10;
				break;

			//41
			case 41:
				foodPercent++;
				break;

			//42
			case 42:
				// Raises the chance DoveList rolls against to start a second pair with
				// DoveListDouble.
				cupidDoublePercent += 10;
				break;



		}
	}
}
