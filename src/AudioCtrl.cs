/*
 * Plays background music and sound effects through one shared instance set in Awake. Music picks a
 * random clip at Start, the click sound replays one fixed source, and each effect clones a
 * template source so effects can overlap.
 */
using UnityEngine;

public class AudioCtrl : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so GetInstance returns null before any AudioCtrl has woken, and otherwise
    /// returns the last one to wake.
    /// </summary>
    static AudioCtrl instance;
    public AudioClip[] bgmArray;
    public AudioClip appleLevelup;//升级
    public AudioClip pickupWater;//捡钱
    public AudioClip sellApple;//产出
    public AudioClip merge;//合成
    public AudioClip reward;//领取奖励
    public AudioClip win;//胜利
    public AudioSource bgmAS;
    public AudioSource effectsAS;
    public AudioSource onClickAS;
    public static AudioCtrl GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Keeps this object, and so the music source, alive across scene loads.
        DontDestroyOnLoad(this);
        PlayBGMAudio();
    }

    public void PlayBGMAudio()
    {
        // Skips when no clips are set or music is already playing, so a repeat call never restarts
        // the track.
        if (bgmArray.Length <= 0 || bgmAS.isPlaying)
        {
            return;
        }
        // Random.Range with ints excludes the top, so with 3 clips the index is 0, 1 or 2.
        bgmAS.clip = bgmArray[Random.Range(0, bgmArray.Length)];
        bgmAS.Play();
    }
    /// <summary>
    /// 播放点击
    /// </summary>
    public void PlayClickAudio()
    {
        onClickAS.Play();
    }
    //合成时
    public void PlayMergeAudio()
    {
        if (merge == null)
        {
            return;
        }
        // A fresh copy per call lets this effect overlap earlier ones; destroying it after the
        // clip's length removes it once the sound has finished.
        AudioSource go = Instantiate(effectsAS, transform);
        go.clip = merge;
        go.Play();
        Destroy(go.gameObject, go.clip.length);
    }
    //升级时
    public void PlayAppleLevelupAudio()
    {
        if (appleLevelup == null)
        {
            return;
        }
        AudioSource go = Instantiate(effectsAS, transform);
        go.clip = appleLevelup;
        go.Play();
        Destroy(go.gameObject, go.clip.length);
    }
    //开启产出
    public void PlayPickupWaterAudio()
    {
        if (pickupWater == null)
        {
            return;
        }
        AudioSource go = Instantiate(effectsAS, transform);
        go.clip = pickupWater;
        go.Play();
        Destroy(go.gameObject, go.clip.length);
    }
    //领取时
    public void PlaySellAppleAudio()
    {
        if (sellApple == null)
        {
            return;
        }
        AudioSource go = Instantiate(effectsAS, transform);
        go.clip = sellApple;
        go.Play();
        Destroy(go.gameObject, go.clip.length);
    }
    //领取奖励
    public void PlayRewardAudio()
    {
        if (reward == null)
        {
            return;
        }
        AudioSource go = Instantiate(effectsAS, transform);
        go.clip = reward;
        go.Play();
        Destroy(go.gameObject, go.clip.length);
    }
    //胜利
    public void PlayWinAudio()
    {
        if (win == null)
        {
            return;
        }
        AudioSource go = Instantiate(effectsAS,transform);
        go.clip = win;
        go.Play();
        Destroy(go.gameObject, go.clip.length);
    }
}
