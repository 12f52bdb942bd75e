/*
 * Lets other callers switch the mimic button's interactable flag on or off and play the mimic and
 * beaver sounds through the SM on the shared Prefs object, which Start finds by name, so the sound
 * methods need Start to have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemAni : MonoBehaviour
{
    public Button mimic;

    Prefs PF;

    void Start()
    {
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
    }

    public void MimicBtnTrue()
    {
        mimic.interactable = true;
    }

    public void MimicBtnFalse()
    {
        mimic.interactable = false;
    }

    public void MimicOpenSound()
    {
        PF.SM.MimicOpen();
    }

    public void MimicWaveSound()
    {
        PF.SM.MimicWave();
    }

    public void BeaverSound()
    {
        PF.SM.BeaverText();
    }
}
