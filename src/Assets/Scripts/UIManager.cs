using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 메인 UI 제어
/// </summary>

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Switches the main, shop, option and equip panels and keeps the top bar in sync with
    /// GameManager.
    /// </summary>
    [SerializeField] GameObject panelMain;
    [SerializeField] GameObject panelShop;
    [SerializeField] GameObject panelOption;
    [SerializeField] GameObject panelSelectMap;

    [SerializeField] GameObject panelAudio;
    [SerializeField] GameObject panelAchievemnt;
    [SerializeField] GameObject panelData;
    [SerializeField] GameObject panelEquip;
    
    [SerializeField] GameObject scrollSellList;

    [SerializeField] Text textGold;
    [SerializeField] Text textAd;
    [SerializeField] Text textLevel;
    [SerializeField] Text textDiamond;
    [SerializeField] Slider sliderExp;

    [SerializeField] GameManager gameManager;
    [SerializeField] ShopManager shopManager;
    [SerializeField] Toggle toggleBgm;
    [SerializeField] Toggle toggleSound;
    
    // Start is called before the first frame update
    void Start()
    {
        // Replaces whatever was assigned in the inspector with the scene object named
        // "GameManager".
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        // Registers this UI with GameManager so it can call back into it.
        gameManager.SetUIManager(GetComponent<UIManager>());
        RefreshInfo();
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshing every frame means purchases and upgrades show on the top bar without explicit
        // refresh calls.
        RefreshInfo();
    }

    /// <summary>
    /// 정보 갱신
    /// </summary>
    public void RefreshInfo()
    {
        textGold.text = gameManager.GetGold().ToString();
        textAd.text = gameManager.GetAd().ToString();
        textLevel.text = gameManager.GetLevel().ToString();
        textDiamond.text = gameManager.GetDiamond().ToString();
        sliderExp.value = gameManager.GetExp();
        sliderExp.maxValue = gameManager.GetMaxExp();
    }

    /// <summary>
    /// 정보 갱신-> 인 게임
    /// </summary>
    public void RefreshInfoGame()
    {
        // Only the exp bar is refreshed here; the currency texts are left untouched.
        sliderExp.value = gameManager.GetExp();
        sliderExp.maxValue = gameManager.GetMaxExp();
    }

    /// <summary>
    /// 메인판넬 보이기
    /// </summary>
    public void ShowMain()
    {
        panelMain.SetActive(true);
        panelShop.SetActive(false);
        panelOption.SetActive(false);
        panelSelectMap.SetActive(false);
        panelSelectMap.SetActive(false);

        if (gameManager.isSound == true)
            AudioManager.instance.sourceClick.Play();
    }

    /// <summary>
    /// 상점판넬 보이기
    /// </summary>
    public void ShowShop()
    {
        panelShop.SetActive(true);
        panelMain.SetActive(false);
        panelOption.SetActive(false);
        panelSelectMap.SetActive(false);
        // Resets the shop filter to all items each time the shop opens.
        ShowAll();

        if (gameManager.isSound == true)
            AudioManager.instance.sourceClick.Play();
    }

    /// <summary>
    /// 맵선택판넬 보이기
    /// </summary>
    public void ShowSelectMap()
    {
        panelSelectMap.SetActive(true);
        panelShop.SetActive(false);
        panelMain.SetActive(false);
        panelOption.SetActive(false);

        if (gameManager.isSound == true)
            AudioManager.instance.sourceClick.Play();
    }

    /// <summary>
    /// 상점 -> 전체 보여주기
    /// </summary>
    public void ShowAll()
    {
        shopManager.ShowAll();

        if (gameManager.isSound == true)
            AudioManager.instance.sourceClick.Play();
    }

    /// <summary>
    /// 상점 -> 무기 보여주기
    /// </summary>
    public void ShowWeapon()
    {
        shopManager.ShowWeapon();

        if (gameManager.isSound == true)
            AudioManager.instance.sourceClick.Play();
    }

    /// <summary>
    /// 상점 -> 아이템 보여주기
    /// </summary>
    public void ShowItem()
    {
        shopManager.ShowItem();

        if (gameManager.isSound == true)
            AudioManager.instance.sourceClick.Play();
    }

    /// <summary>
    /// 옵션판넬 보여주기
    /// </summary>
    public void ShowOption()
    {
        panelOption.SetActive(true);
        panelMain.SetActive(false);
        panelShop.SetActive(false);

        // The toggles are synced from the stored flags before the panel is used, so they reflect
        // the current settings.
        toggleBgm.isOn = gameManager.isBgm;
        toggleSound.isOn = gameManager.isSound;

        ShowAudio();

        if (gameManager.isSound == true)
            AudioManager.instance.sourceClick.Play();
    }

    /// <summary>
    /// 옵션 -> 소리 판넬 보여주기
    /// </summary>
    public void ShowAudio()
    {
        panelAudio.SetActive(true);
        panelAchievemnt.SetActive(false);
        panelData.SetActive(false);

        if (gameManager.isSound == true)
            AudioManager.instance.sourceClick.Play();
    }

    /// <summary>
    /// 옵션 -> 업적 판넬 보여주기
    /// </summary>
    public void ShowAchievemnt()
    {
        panelAudio.SetActive(false);
        panelAchievemnt.SetActive(true);
        panelData.SetActive(false);

        if (gameManager.isSound == true)
            AudioManager.instance.sourceClick.Play();
    }

    /// <summary>
    /// 옵서 -> 기록 판넬 보여주기
    /// </summary>
    public void ShowData()
    {
        panelAudio.SetActive(false);
        panelAchievemnt.SetActive(false);
        panelData.SetActive(true);

        if (gameManager.isSound == true)
            AudioManager.instance.sourceClick.Play();
    }

    /// <summary>
    /// 장착판넬 보여주기
    /// </summary>
    /// <param name="code"> 장착 메뉴에서 보여줄 무기 ID </param>
    public void ShowEquip(int code)
    {
        panelEquip.SetActive(true);
        // The weapon is set before the refresh.
        panelEquip.GetComponent<EquipManager>().SetEquipWeapon(code);
        panelEquip.GetComponent<EquipManager>().RefreshEquip();

        if (gameManager.isSound == true)
            AudioManager.instance.sourceClick.Play();
    }

    /// <summary>
    /// 장착판넬 닫기
    /// </summary>
    public void CloseEquip()
    {
        panelEquip.SetActive(false);
    }

    /// <summary>
    /// 무기 장착
    /// </summary>
    /// <param name="index"> 인덱스 </param>
    /// <param name="code"> 무기 ID </param>
    public void WeaponEquip(int index, int code)
    {
        gameManager.SetEquipWeapon(index, code);
    }

    /// <summary>
    /// 편리한 테스트를 위해 빠르게 돈을 얻게 해주는 치트코드
    /// </summary>
    public void CheatGold()
    {
        gameManager.IncreaseGold(10000);
    }

    /// <summary>
    /// 메인으로 돌아가기
    /// </summary>
    public void LoadMain()
    {
        if (gameManager.isBgm == true)
            AudioManager.instance.PlayBgm((int)AudioManager.AudioType.eMain);

        // The kill count is cleared before leaving, so it starts at zero on the next run.
        gameManager.killCount = 0;
        SceneManager.LoadScene("Main");

        if (gameManager.isSound == true)
            AudioManager.instance.sourceClick.Play();
    }

    /// <summary>
    /// 인 게임으로 돌아가기
    /// </summary>
    public void LoadGame(int stage)
    {
        if (gameManager.isBgm == true)
            AudioManager.instance.PlayBgm((int)AudioManager.AudioType.eGame);

        // The stage is stored before the load so the Game scene can read it.
        gameManager.currentStage = stage;
        SceneManager.LoadScene("Game");

        if (gameManager.isSound == true)
            AudioManager.instance.sourceClick.Play();
    }

    /// <summary>
    /// 게임 종료
    /// </summary>
    public void GameQuit()
    {
        if (gameManager.isSound == true)
            AudioManager.instance.sourceClick.Play();
        
        Application.Quit();
    }

    /// <summary>
    /// 배경음 On Off
    /// </summary>
    public void ToggleBgm()
    {
        // This flag also decides whether LoadMain and LoadGame start their music.
        gameManager.isBgm = toggleBgm.isOn;
        
        if (gameManager.isBgm == true)
            AudioManager.instance.sourceBgm.Play();
        else
            AudioManager.instance.sourceBgm.Stop();

        if (gameManager.isSound == true)
            AudioManager.instance.sourceClick.Play();
    }

    /// <summary>
    /// 효과음 On Off
    /// </summary>
    public void ToggleSound()
    {
        // The flag is set first, so turning sound on plays the click, while turning it off stays
        // silent.
        gameManager.isSound = toggleSound.isOn;

        if (gameManager.isSound == true)
            AudioManager.instance.sourceClick.Play();
    }
}
