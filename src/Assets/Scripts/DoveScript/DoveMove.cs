/*
 * Lets the player drag doves and merge two touching doves with the same tag into one dove of the
 * next prefab tier. Each frame, Update follows the press, drag and release cycle. A press picks
 * the collider under the pointer and a drag moves it. A release looks for a same-tag partner near
 * the dropped dove. A merge removes both doves through RemoveDove and spawns the result through
 * NewDove, or through FireDove, which can go one tier further.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public class DoveMove : MonoBehaviour
{
    /// <summary>
    /// Static, so one press is tracked across every DoveMove instance; it is set only when the
    /// press lands on a non-EGG collider and is cleared on release.
    /// </summary>
    public static bool bMouseButtonDown = false;

    /// <summary>
    /// Collider picked on press; it stays the drag and merge target until the next press replaces
    /// it.
    /// </summary>
    public Collider2D touchUp;
    public Collider2D[] touchDown;

    public GameObject smoke;
    public GameObject fire;

    public Animator magicAni;

    GameObject newDove;
    GameObject smokeDie;

    Vector3 wp;
    Camera  cm;

    Prefs   PF;

    private void Awake()
    {
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
        cm = Camera.main;

    }

    private void Update()
    {
        // Input is ignored unless PF.isPanel is set and fewer than two touches are down, so
        // multi-touch never drags or merges.
        if (PF.isPanel && Input.touchCount < 2)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Vector3 pos = cm.ScreenToWorldPoint(Input.mousePosition);
                Vector2 touchPos = new Vector2(pos.x, pos.y);
                touchUp = Physics2D.OverlapPoint(touchPos);
                if (touchUp != null)
                {
                    // Pressing an egg never starts a drag.
                    if (touchUp.tag == "EGG") return;
                    bMouseButtonDown = true;
                }
            }
            else if (bMouseButtonDown && Input.GetMouseButtonUp(0))
            {
                bMouseButtonDown = false;
                // Merging runs only for a non-cupid dove while PF.isPlusOnOff is set; otherwise
                // the release just ends the drag.
                if (touchUp != null && !touchUp.GetComponent<DoveEat>().isCupid && PF.isPlusOnOff)
                {
                    touchUp.transform.DOKill();
                    touchUp.GetComponent<DoveEat>().isTouch = false;
                    // The 0.4-unit circle also returns touchUp itself, which the same-object test
                    // below skips.
                    touchDown = Physics2D.OverlapCircleAll(touchUp.transform.position, 0.4f);
                    for (int i = 0; i < touchDown.Length; i++)
                    {
                        if (touchDown[i].tag == "EGG") continue;
                        // A partner must share the tag, be a different object and not be a cupid;
                        // doves tagged DOVE42 never merge.
                        if (!touchDown[i].GetComponent<DoveEat>().isCupid && touchUp.gameObject.tag == touchDown[i].gameObject.tag && touchUp.gameObject != touchDown[i].gameObject && touchUp.gameObject.tag != "DOVE42")
                        {
                            // Destroy is deferred to the end of the frame, so
                            // touchUp.transform.position is still readable after both removals.
                            RemoveDove(touchUp.gameObject);
                            RemoveDove(touchDown[i].gameObject);
                            // Finds the index j whose prefab tag matches the pair; NewDove spawns
                            // index j + 1, e.g. two dovePrefab[3] doves yield dovePrefab[4].
                            for (int j = 0; j < PF.dovePrefab.Length; j++)
                            {
                                if (PF.dovePrefab[j].gameObject.tag == touchUp.gameObject.tag)
                                {
                                    PF.SecondCoin(false, j);
                                    bool fire = ObscuredPrefs.GetBool("ISFIREDOVE", false);
                                    if (fire)
                                    {
                                        // If FireDove's roll fails or its flag is unset, the
                                        // normal one-tier result is spawned instead.
                                        if (!FireDove(j, touchUp.transform.position))
                                            NewDove(j, smoke, touchUp.transform.position);
                                    }
                                    else
                                        NewDove(j, smoke, touchUp.transform.position);
                                    PF.TP.Tro_Mix();
                                    PF.SM.Smoke();
                                    // Only the first matching partner is merged per release.
                                    return;
                                }
                            }
                        }
                    }
                    return;
                }
                else if (touchUp != null)
                    touchUp.GetComponent<DoveEat>().isTouch = false;
            }
            else if (bMouseButtonDown && touchUp != null && !touchUp.GetComponent<DoveEat>().isCupid)
            {
                touchUp.transform.DOKill();
                wp = cm.ScreenToWorldPoint(Input.mousePosition);

                touchUp.GetComponent<DoveEat>().isTouch = true;
                // y only follows the pointer between -4.95 and 4.15; outside that band the dove
                // moves along x at its last y.
                if (wp.y <= 4.15f && wp.y >= -4.95f)
                {
                    touchUp.transform.position = new Vector2(wp.x, wp.y);
                }
                else
                {
                    touchUp.transform.position = new Vector2(wp.x, touchUp.transform.position.y);
                }
            }
        }
    }
    
    /// <summary>
    /// Spawns dovePrefab[dovePrefab + 1] and updates counts, the dove list and first-time unlocks.
    /// Keys use dovePrefab + 2: for 3 it spawns index 4 and uses MUTANTOPEN5 and DOVE5.
    /// </summary>
    public void NewDove(int dovePrefab, GameObject paticle, Vector2 newPos)
    {
        bool getPref = ObscuredPrefs.GetBool("MUTANTOPEN" + (dovePrefab + 2), false);

        if(getPref == false)
        {
            // Integer Random.Range excludes the top, so rand == 1 has a 1 in mutantPercent chance
            // (1 in 50 for 50) and never hits when mutantPercent is 1 or less; the saved
            // MUTANTOPEN flag stops further rolls for that tier.
            int rand = Random.Range(0, PF.mutantPercent);
            if(rand == 1)
            {
                PF.isAbility[dovePrefab + 1] = true;
                PF.AbilitySwitch(dovePrefab + 2);
                ObscuredPrefs.SetInt("GPGSMUTANT", ObscuredPrefs.GetInt("GPGSMUTANT", 0) + 1);
                ObscuredPrefs.SetBool("MUTANTOPEN" + (dovePrefab + 2), true);
                ObscuredPrefs.Save();
                PF.MD.DogamSet(dovePrefab + 2);
            }
        }
        
        newDove = Instantiate(PF.dovePrefab[dovePrefab + 1], newPos, Quaternion.identity);

        smokeDie = Instantiate(paticle, newPos, Quaternion.identity);
        Destroy(smokeDie.gameObject, 2f);

        PF.SecondCoin(true, dovePrefab + 1);

        PF.doveCount++;
        PF.DoveCountText();
        PF.doveList.Add(newDove);
        
        PF.CountPlus("DOVE" + (dovePrefab + 2), 1);

        // The saved BOOL flag makes the unlock calls below run once per tag.
        bool isDove = ObscuredPrefs.GetBool("BOOL" + newDove.tag, false);
        if (!isDove)
        {
            isDove = true;
            ObscuredPrefs.SetBool("BOOL" + newDove.tag, isDove);
            ObscuredPrefs.Save();
            PF.DogamSet(newDove.tag);
            PF.TP.Tro_NewDove();
            PF.DB.DoveBuyPanel(dovePrefab + 2);
            
        }
        if(newDove.tag == "DOVE42")
        {
            PF.GI.LastDoveCount();
        }
    }

    /// <summary>
    /// Reverses a dove's bookkeeping; its tag is still readable after Destroy because destruction
    /// waits for frame end.
    /// </summary>
    public void RemoveDove(GameObject delDove)
    {
        PF.doveList.Remove(delDove.gameObject);
        delDove.GetComponent<DoveEat>().DeleteCoin();
        Destroy(delDove.gameObject);
        PF.doveCount--;
        PF.CountSub(delDove.gameObject.tag, 1);
    }
    /// <summary>
    /// If the BOOLDOVE flag numbered dovePrefab + 3 is saved, a successful roll spawns
    /// dovePrefab[dovePrefab + 2] with the fire particle; for j = 3 that is BOOLDOVE6 and
    /// dovePrefab[5].
    /// </summary>
    public bool FireDove(int dovePrefab, Vector2 newPos)
    {
        bool fireDove = ObscuredPrefs.GetBool("BOOLDOVE" + (dovePrefab + 3), false);
        int firePercent = ObscuredPrefs.GetInt("FIREDOVEPRECENT", 10);
        if (fireDove)
        {
            // firePlus runs from 1 to 100 and must be below firePercent, so the default of 10
            // succeeds on 1 to 9, a 9 percent chance.
            int firePlus = Random.Range(1, 101);
            // With beaverHamster set, only isAbility[28] adds hamsterPercent + 5; without it,
            // hamsterPercent is added, e.g. 10 + 5 = 15 gives 14 percent.
            if (PF.isAbility[28] && PF.beaverHamster)
            {
                firePercent += PF.hamsterPercent + 5;
            }
            else if (!PF.beaverHamster)
            {
                firePercent += PF.hamsterPercent;
            }
            if (firePlus < firePercent)
            {
                NewDove(dovePrefab + 1, fire, newPos);
                magicAni.SetTrigger("isMagic");
                return true;
            }
                
            else
                return false;
        }
        else return false;
    }
    /// <summary>
    /// Same roll without the hamster bonus, and it always spawns: two tiers up on success, else the
    /// normal tier with smoke.
    /// </summary>
    public void FireDove2(int dovePrefab, GameObject paticle, Vector2 newPos)
    {
        bool fireDove = ObscuredPrefs.GetBool("BOOLDOVE" + (dovePrefab + 3), false);
        int firePercent = ObscuredPrefs.GetInt("FIREDOVEPRECENT", 10);
        if (fireDove)
        {
            int firePlus = Random.Range(1, 101);
            if (firePlus < firePercent)
            {
                NewDove(dovePrefab + 1, paticle, newPos);
                magicAni.SetTrigger("isMagic");
            }
            else
                NewDove(dovePrefab, smoke, newPos);
        }
        else
            NewDove(dovePrefab, smoke, newPos);
    }
}
