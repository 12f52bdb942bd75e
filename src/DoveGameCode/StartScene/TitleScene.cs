/*
 * Fades the title screen in from an opaque black texture, waits, fades back to black and then
 * loads the loading scene. Only the fade direction changes between the two phases, and OnGUI
 * advances both the timer and alpha on repaint events alone.
 */
using UnityEngine;

public class TitleScene : MonoBehaviour
{
    public float time;
    public Texture2D FadeTexture;
    float fadeSpeed = 0.5f;
    int drawDepth = -1000;
    float fadeDir = -1f;
    float alpha = 1.0f;

    void Awake()
    {
        Application.targetFrameRate = 60;
    }
    void Start()
    {
        alpha = 1f;
        fadeIn();
    }

    void OnGUI()
    {
        if (Event.current.type != EventType.Repaint) return;
        time += Time.deltaTime;
        // At 0.5 per second a full fade takes two seconds. The clamp pins alpha to exactly 0 or 1,
        // which lets the equality checks below fire.
        alpha += fadeDir * fadeSpeed * Time.deltaTime;
        alpha = Mathf.Clamp01(alpha);
        GUI.skin = null;
        Color fadeColor = new Color(0f, 0f, 0f, alpha);
        GUI.color = fadeColor;
        GUI.depth = drawDepth;
        GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), FadeTexture);

        if (alpha == 0 && time>10f)
        {
            fadeOut();
        }
        if (alpha == 1)
        {
            fadeDir = -1f;
            time = 0f;
            Application.LoadLevel("LoadingScene");
        }
    }
    void fadeIn()
    {
        fadeDir = -1f;
    }

    void fadeOut()
    {
        fadeDir = 1f;
    }
}
