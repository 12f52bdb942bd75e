/*
 * Grants one-time diamond rewards after opening an external page: the review button pays 5 and the
 * like button pays 10, and each saves its own flag. ReviewDiaGet animates a diamond flying to
 * finishPos and then credits the amount through the Prefs object that Start looks up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class Review : MonoBehaviour
{
    public GameObject dia;
    public Transform finishPos;

    //사용률
    public GameObject reviewPanel;
    public GameObject goodPanel;

    //프리퍼런스
    private Prefs PF;

    void Start()
    {
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
    }

    public void ReviewReward()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.EldaLin.DoveGame");
        reviewPanel.SetActive(false);
        StartCoroutine(ReviewDiaGet(5));
        ObscuredPrefs.SetBool("REVIEW", true);
        ObscuredPrefs.Save();
    }
    public void GoodReWard()
    {
        Application.OpenURL("https://www.facebook.com/eldalinpage/");
        goodPanel.SetActive(false);
        StartCoroutine(ReviewDiaGet(10));
        ObscuredPrefs.SetBool("GOOD", true);
        ObscuredPrefs.Save();
    }


    //사용률 및  좋아요 보상
    IEnumerator ReviewDiaGet(int num)
    {
        yield return new WaitForSeconds(0.5f);
        PF.EG.TextCreate(num, dia.transform);
        dia.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        dia.transform.DOMove(finishPos.position, 0.8f);
        PF.SM.Dia();
        yield return new WaitForSeconds(0.8f);
        // After the flight the diamond is reset to scale 1.2 at the origin and hidden, so the next
        // reward starts from the same spot.
        dia.transform.localScale = new Vector2(1.2f, 1.2f);
        dia.transform.position = new Vector2(0f, 0f);
        dia.gameObject.SetActive(false);
        PF.EG.eggTextPrefab.SetActive(false);

        finishPos.transform.DOScale(1.3f, 0.2f);
        yield return new WaitForSeconds(0.2f);
        finishPos.transform.DOScale(1f, 0.1f);
        yield return new WaitForSeconds(0.1f);
        finishPos.transform.localScale = new Vector2(1f, 1f);
        // The diamonds are credited only after the pulse, about 1.9 seconds after the button press
        // (0.5 + 0.3 + 0.8 + 0.2 + 0.1).
        PF.CountPlus("DIA", num);
        PF.DiaCreate();
    }

}
