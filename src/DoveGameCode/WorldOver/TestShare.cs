/*
 * Shares either stored screenshot bytes or a fresh screen capture through the Android share
 * plugin. When permission is missing, it asks for it, sets ask, and retries the capture on resume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using StuckPixel;

public class TestShare : MonoBehaviour
{
    private bool ask;


    public Material thisMat;

    void Start()
    {
    }


    public void ShareBtn(bool isPicture)
    {
        if (isPicture == false)
        {
            StartCoroutine("WaitToShare");
        }
        else if (isPicture == true)
        {
            SPAndroidShare.ShareByteArray(ScreenshotManager._bytes, "비둘기키우기!", "함께해요!", true, true);
        }
    }

    IEnumerator WaitToShare()
    {
        // The wait, followed by the end-of-frame yield, lets the frame finish drawing before the
        // screen is captured.
        yield return new WaitForSeconds(1.0f);
        yield return new WaitForEndOfFrame();
        if (SPAndroidShare.CheckPermissions())
        {
            SPAndroidShare.ShareScreenBytes("비둘기키우기!", "같이해요!", true, true);
        }
        else
        {
            ask = true;
            SPAndroidShare.AskPermission();
        }
    }

    void OnApplicationPause(bool state)
    {
        //OnApplicationPause gets called when you resume from android permission
        // so we wait to actually have the permissions before taking the screenshot
        if (SPAndroidShare.GetSDKLevel() >= 23 && !state && ask)
        {
            // Clearing ask first allows one retry per request. If permission is still missing,
            // nothing is shared.
            ask = false;
            if (SPAndroidShare.CheckPermissions())
            {
                StartCoroutine("Screenshot");
            }
        }
    }

    IEnumerator Screenshot()
    {
        yield return new WaitForEndOfFrame();
        SPAndroidShare.ShareScreenBytes("비둘기키우기!", "같이해요!", true, true);
    }
}
