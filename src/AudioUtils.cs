using UnityEngine;

/// <summary>
/// @Des    :音效（按钮音效），切换场景不销毁
/// </summary>
public class AudioUtils : MonoBehaviour
{
    public static AudioUtils ins;

    //按钮音效
    public AudioClip BtnClip;
    private AudioSource mAudioSource;

    private void Awake()
    {
        // Coming back to the Game scene builds another copy; the first one is kept.
        if (ins != null && ins != this)
        {
            Destroy(gameObject);
            return;
        }
        ins = this;
        DontDestroyOnLoad(gameObject);
        mAudioSource = GetComponent<AudioSource>();
        if (mAudioSource == null)
        {
            mAudioSource = gameObject.AddComponent<AudioSource>();
        }
    }

    /// <summary>
    /// 播放按钮音效
    /// </summary>
    public void PlayBtnAudio()
    {
        mAudioSource.PlayOneShot(BtnClip);
    }
}
