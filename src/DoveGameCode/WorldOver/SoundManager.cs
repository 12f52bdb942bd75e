/*
 * Plays music on this object's AudioSource and one-shot effects on SFXAS. The on/off flags use the
 * same ISBGM and ISSFX keys that the settings buttons read. Start applies the saved flags once,
 * the two button handlers flip and save them, and Beaver swaps the music clip only while music is
 * on.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class SoundManager : MonoBehaviour
{
    //배경음 파일
    public AudioClip BG;

    public AudioClip beaver;
    public AudioClip beaverText;
    public AudioClip smoke;
    public AudioClip cupid;
    public AudioClip cushion;
    public AudioClip dia;
    public AudioClip mimicOpen;
    public AudioClip mimicWave;
    public AudioClip egg;
    public AudioClip btn;
    public AudioClip buyBtn;
    public AudioClip beaverNEWBGM;

    //사운드 켰다 껏다
    [SerializeField]
    private bool isBGM;
    [SerializeField]
    private bool isSfx;

    public AudioSource SFXAS;

    //오디오 소스
    AudioSource AS;
    //프리퍼런스
    private Prefs PF;

    void Awake()
    {
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
    }

    void Start()
    {
        // AS is assigned only here, so calling BGMBtn or Beaver before Start would find it null.
        AS = GetComponent<AudioSource>();
        StartSetting();
    }

    void StartSetting()
    {
        // A missing key counts as on. When a flag is off, the music is paused or the effects
        // source is muted.
        isBGM = ObscuredPrefs.GetBool("ISBGM", true);
        if (isBGM == false)
        {
            ObscuredPrefs.SetBool("ISBGM", isBGM);
            AS.Pause();
        }
        isSfx = ObscuredPrefs.GetBool("ISSFX", true);
        if (isSfx == false)
        {
            SFXAS.mute = true;
            ObscuredPrefs.SetBool("ISSFX", isSfx);
        }

    }

    public void BGMBtn()
    {
        //BGM설정
        isBGM = ObscuredPrefs.GetBool("ISBGM", true);
        // Pausing rather than stopping keeps the playback position, so turning music back on
        // resumes it.
        if (isBGM == true)
        {
            isBGM = false;
            ObscuredPrefs.SetBool("ISBGM", isBGM);
            AS.Pause();
        }
        else if (isBGM == false)
        {
            isBGM = true;
            ObscuredPrefs.SetBool("ISBGM", isBGM);
            AS.UnPause();
        }
        ObscuredPrefs.Save();
    }
    public void SFXBtn()
    {
        //SFX설정
        isSfx = ObscuredPrefs.GetBool("ISSFX", true);
        // Muting the effects source silences every one-shot method below, without each method
        // checking the flag.
        if (isSfx == true)
        {
            isSfx = false;
            SFXAS.mute = true;
            ObscuredPrefs.SetBool("ISSFX", isSfx);
        }
        else if (isSfx == false)
        {
            isSfx = true;
            SFXAS.mute = false;
            ObscuredPrefs.SetBool("ISSFX", isSfx);
        }
        ObscuredPrefs.Save();
    }
    //비버
    public void Beaver(bool isBeaver)
    {
        // With music off, the clip is left unchanged. With music on, a set isAbility[19] picks the
        // alternate beaver clip, and false switches back to BG; Play restarts the chosen clip from
        // the beginning.
        isBGM = ObscuredPrefs.GetBool("ISBGM", true);
        if (isBGM == true)
        {
            if (isBeaver == true)
            {
              
                    if (PF.isAbility[19] == true)
                    {
                        AS.clip = beaverNEWBGM;
                    }
                    else
                    {
                        AS.clip = beaver;
                    }
                
         
                AS.Play();
            }
            else if (isBeaver == false)
            {
                AS.clip = BG;
                AS.Play();
            }
        }
    }
    //비버멘트
    public void BeaverText()
    {
        // Each effect plays once on SFXAS and can overlap sounds that are already playing.
        SFXAS.PlayOneShot(beaverText);
    }
    //연기
    public void Smoke()
    {
        SFXAS.PlayOneShot(smoke);
    }
    //큐피드
    public void Cupid()
    {
        SFXAS.PlayOneShot(cupid);
    }
    //방석
    public void Cushion()
    {
        SFXAS.PlayOneShot(cushion);
    }
    //다이아
    public void Dia()
    {
        SFXAS.PlayOneShot(dia);
    }
    //열쇠 등장 소리
    public void MimicOpen()
    {
        SFXAS.PlayOneShot(mimicOpen);
    }
    //열쇠 파닥이 소리
    public void MimicWave()
    {
        SFXAS.PlayOneShot(mimicWave);
    }
    //알 소리
    public void EGG()
    {
        SFXAS.PlayOneShot(egg);
    }
    //버튼
    public void BTN()
    {
        SFXAS.PlayOneShot(btn);
    }
    public void BuyBTN()
    {
        SFXAS.PlayOneShot(buyBtn);
    }
}
