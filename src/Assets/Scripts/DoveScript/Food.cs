/*
 * Refills food over time and hatches thrown food into a random dove. Update drives Cooltime, which
 * fills the cooldown image and adds one food each time the timer passes foodTime, and pauses while
 * the count is at its cap. FoodThrow spends one food, places it at a random spot and starts
 * DoveChange, which hatches it three seconds later. The obscured fields cache stored values and
 * are re-read from ObscuredPrefs after each change.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class Food : MonoBehaviour
{
    public GameObject[] foodPrefab;
    public GameObject dove;
    public GameObject paticle;

    public Image foodCooltime;
    public Text foodText;

    GameObject newDove;
    
    ObscuredFloat time;

    ObscuredInt foodCount;
    ObscuredInt foodMaxCount;
    ObscuredFloat foodTime;
    
    Prefs PF;
        
    private void Awake()
    {
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
        
        time = 0f;

        FoodReset();
    }
    
    private void Cooltime()
    {
        // At the cap the bar shows full and time is frozen, so refilling resumes where it stopped
        // once food is spent.
        if (foodCount >= foodMaxCount)
        {
            foodCooltime.fillAmount = 1f;
            return;
        }
        else if (time <= foodTime)
        {
            time += Time.deltaTime;
            foodCooltime.fillAmount = time / foodTime;
        }
        else
        {
            // The cycle restarts; the cached count is re-read from storage rather than
            // incremented.
            time = 0f;
            foodCooltime.fillAmount = 0f;
            PF.CountPlus("FOODCOUNT", 1);
            foodCount = ObscuredPrefs.GetInt("FOODCOUNT", 0);
            PF.FoodCreate();
        }
    }
    public void FoodReset()
    {
        foodCount = ObscuredPrefs.GetInt("FOODCOUNT", 0);
        // The cap defaults to 5 and the refill time to 7 seconds.
        foodMaxCount = ObscuredPrefs.GetInt("FOODMAXCOUNT", 5);
        foodTime = ObscuredPrefs.GetFloat("FOODTIME", 7f);
    }

    private void Update()
    {
        Cooltime();
    }

    public void FoodThrow()
    {
        // x stays one unit inside plus or minus PF.pos.x.
        float randPosX = Random.Range(-PF.pos.x + 1f, PF.pos.x - 1f);
        float randPosY = Random.Range(-3.5f, 3f);
        ObscuredInt doveMax = ObscuredPrefs.GetInt("DOVEMAXCOUNT", 5);
        doveMax += PF.maxCountPlus;
        if (PF.doveCount < doveMax)
        {
            if (foodCount > 0)
            {
                PF.CountSub("FOODCOUNT", 1);
                foodCount = ObscuredPrefs.GetInt("FOODCOUNT", 0);
                PF.FoodCreate();
                int foodUpgrade = ObscuredPrefs.GetInt("FOODUPGRADE", 1);
                GameObject food = Instantiate(foodPrefab[foodUpgrade-1], new Vector2(randPosX, randPosY), Quaternion.identity);
                StartCoroutine(DoveChange(food));
                // doveCount rises at throw time, so food still waiting to hatch already counts
                // against the cap of DOVEMAXCOUNT plus PF.maxCountPlus.
                PF.doveCount++;
                PF.DoveCountText();
                PF.TP.Tro_FoodCount();
                PF.SM.BTN();
            }
            else
            {
                StartCoroutine(PF.FoodFail());
            }
        }
        else
        {
            StartCoroutine(PF.DoveFail());
        }
    }
    IEnumerator DoveChange(GameObject food)
    {
        yield return new WaitForSeconds(3f);
        int foodUpgrade = ObscuredPrefs.GetInt("FOODUPGRADE", 1);
        // rand runs from 1 to foodUpgrade. On a coin flip the bonus adds foodPercent only if the
        // result stays within foodUpgrade: with 4 and 1, rolls 1 to 3 may rise, 4 cannot.
        int rand = Random.Range(1, foodUpgrade + 1);
        if (PF.foodPercent > 0 && rand - 1 + PF.foodPercent < foodUpgrade && Random.Range(0, 2) == 1)
        {
            rand += PF.foodPercent;
        }
        newDove = Instantiate(PF.dovePrefab[rand - 1], food.transform.position, Quaternion.identity);
        GameObject paticleDie = Instantiate(paticle, food.transform.position, Quaternion.identity);
        Destroy(paticleDie.gameObject, 2f);
        PF.SecondCoin(true, rand - 1);
        bool isDove = ObscuredPrefs.GetBool("BOOL" + newDove.tag, false);
        if (!isDove)
        {
            isDove = true;
            ObscuredPrefs.SetBool("BOOL" + newDove.tag, isDove);
            ObscuredPrefs.Save();
            PF.DogamSet(newDove.tag);
            PF.TP.Tro_NewDove();
            // Receives the prefab index plus one, as DoveMove.NewDove also passes.
            PF.DB.DoveBuyPanel(rand);
        }
        PF.doveList.Add(newDove);
        PF.CountPlus(PF.dovePrefab[rand - 1].gameObject.tag, 1);
        
        Destroy(food);
        PF.SM.Smoke();
    }
}
