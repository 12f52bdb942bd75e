/*
 * At start, reads the saved count of the last dove (key DOVE42), shows it with doveName[41] and
 * copies it to SECONDBUY. It then stores the count as a fraction in secondPercent, so 7 doves give
 * 0.07, and has Prefs refresh its bonus text.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class GoldItem : MonoBehaviour
{
    public Text lastDoveText;						// 최종 비둘기 수 텍스트
    public ObscuredFloat secondPercent;			// 깃털 추가 획득 비율

    Prefs PF;

    void Awake()
    {
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
    }

    void Start()
    {
        LastDoveCount();
    }

    // 최종 비둘기 수만큼 깃털 % 증가
    public void LastDoveCount()
    {
        ObscuredInt lastDove = ObscuredPrefs.GetInt("DOVE42", 0);

        lastDoveText.text = PF.doveName[41] + " : " + lastDove + "마리\n깃털 + " + lastDove + "%";

        ObscuredPrefs.SetInt("SECONDBUY", lastDove);
        ObscuredPrefs.Save();

        secondPercent = lastDove / 100f;
        PF.SecondText();
    }
}
