/*
 * Starts speed-hack detection when the object starts. On detection it shows a warning panel and
 * quits the app three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.Detectors;

public class SpeedHack : MonoBehaviour
{
    public GameObject hackPanel;

    void Start()
    {
        SpeedHackDetector.StartDetection(OnSpeedHackDetected);
    }

    void OnSpeedHackDetected()
    {
        StartCoroutine(HackOut());
        hackPanel.SetActive(true);
    }

    IEnumerator HackOut()
    {
        yield return new WaitForSeconds(3f);
        Application.Quit();
    }
}
