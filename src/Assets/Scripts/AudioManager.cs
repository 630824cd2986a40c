using UnityEngine;

/// <summary>
/// 배경음, 효과음 제어
/// </summary>

public class AudioManager : MonoBehaviour
{
    // 유일 인스턴스
    public static AudioManager instance;

    // 배경음 타입
    public enum AudioType
    {
        eMain,
        eGame
    }

    // 효과음
    public AudioSource sourceClick;
    public AudioSource sourceBuyConfirm;
    public AudioSource sourceBuy;
    public AudioSource sourceBuyFailed;
    public AudioSource sourceUpgrade;

    // 배경음
    public AudioSource sourceBgm;
    [SerializeField] AudioClip[] bgmClip;   // 타입별 배경음

    // Start is called before the first frame update
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);     // 중복되면 삭제
            return;
        }
        DontDestroyOnLoad(gameObject);  // 씬 이동 시 파괴되지 않음

        if (GameManager.instance.isBgm == true)
            PlayBgm((int)AudioType.eMain);
    }

    /// <summary>
    /// 배경음 재생
    /// </summary>
    /// <param name="type"> 배경음 타입 </param>
    public void PlayBgm(int type)
    {
        sourceBgm.clip = bgmClip[type];
        sourceBgm.Play();
    }
}
