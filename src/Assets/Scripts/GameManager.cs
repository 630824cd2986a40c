using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// 게임 진행 관련 시스템
public class GameManager : MonoBehaviour {
    // 유일 인스턴스
    public static GameManager instance;  
    public int selectedWeapon = -1;      // 인벤토리 무기 선택
    public int clearStage = -1;          // 마지막으로 클리어한 스테이지

    // 게임 재화
    [SerializeField] private int level;       // 레벨
    [SerializeField] private int gold;        // 보유 골드량
    [SerializeField] private int diamond;     // 보유 다이아량
    [SerializeField] private int ad;          // 공격력
    public int currentStage;                  // 현재 생성된 스테이지
    public int maxStage;                      // 도달했던 스테이지
    public int killCount;                     // 처치한 몬스터 수
    public int totalKillCount;                // 현재 총 처치한 몬스터 수(계정 기준)
    public int totalBuyCount;                 // 현재 총 무기 구매한 횟수(계정 기준)
    public int totalUpgradeCount;             // 현재 총 무기 업그레이드 횟수(계정 기준)

    // 스테이지 당시 재화
    public int stageGold;     // 스테이지 획득 골드량
    public int stageExp;      // 스테이지 획득 경험치량
    public int itemGoldCount; // 골드 보상 배수
    public int itemExpCount;  // 경험치 보상 배수

    // 경험치
    [SerializeField] private float exp;     // 경험치 양
    [SerializeField] private float maxExp;  // 최대 경험치 양

    UIManager uiManager;

    int selectAd;                            // 무기의 공격력(배율)
    public List<WeaponAbility> weaponList;   // 무기 목록(클래스)  
    public List<ItemData> itemList;          // 아이템 목록(클래스)
    
    private int[] equipWeapon = new int[3];               // 장착한 무기 인덱스
    private int[] invenWeapon = new int[30];              // 보유한 무기 수량
    private int[] invenItem = new int[30];                // 보유한 아이템 수량
    private int[] weaponAd = new int[30];                 // 무기 각각의 공격력(무기마다 독립)
    private int[,] weaponUpgradePrice = new int[30, 31];  // 무기 각각의 업그레이드 가격(무기마다 독립) 

    // 게임 설정
    public bool isBgm = true;       // 음악의 on/off
    public bool isSound = true;     // 사운드 이펙트의 on/off

    /// <summary>
    /// The first GameManager to run Start becomes instance; any later copy destroys its own
    /// GameObject.
    /// </summary>
    void Start() {
        if(instance == null) {
            instance = this;
        } else {
            Destroy(gameObject);     // 중복되면 삭제
        }
        GameInit();    // 게임 데이터 초기화
        // This needs an active object named "UIManager" in the scene when Start runs. SetUIManager
        // can replace it after a scene change.
        uiManager = GameObject.Find("UIManager").GetComponent<UIManager>();
    }

    void Update() {
        // This runs every frame, so while "Main" is active any weapon selection is cleared at
        // once.
        if (SceneManager.GetActiveScene().name == "Main") {
            selectedWeapon = -1;   // 메인에서는 선택하지 않음
        }
    }

    // 게임 데이터 초기화
    void GameInit() {
        level = 1;     // 레벨 1
        exp = 0;       // 레벨업 진행 경험치 0
        maxExp = level * 10;   // 최대 경험치량 = 레벨 * 10

        ad = 0;        // 기본 공격력
        gold = 380;    // 골드 초기값
        diamond = 10;  // 다이아몬드 초기값

        // 무기 보유, 착용 여부 초기화
        for (int i = 0; i < invenWeapon.Length; i++) {
            // A count of -1 means not owned, so the first IncreaseWeapon brings it to 0. The count
            // is also the column GetUpgradePrice reads.
            invenWeapon[i] = -1; // -1은 미보유
        }
        for (int i = 0; i < equipWeapon.Length; i++) {
            equipWeapon[i] = -1; // -1은 미보유
        }

        // WeaponAdInit and UpgradeInit loop over weaponList.Count, so WeaponInit must run first or
        // the shop values stay unset.
        WeaponInit();       // 무기 데이터 초기화
        WeaponAdInit();     // 무기별 공격력 초기화
        UpgradeInit();      // 무기별 업그레이드 가격 초기화
        ItemInit();         // 아이템 정보 초기화
        DontDestroyOnLoad(gameObject);  // 씬 이동 시 파괴되지 않음
    }

    // 무기 데이터 초기화
    void WeaponInit() {
        int code = 0;
        // code++ makes each _id equal its list position, and other methods index weaponList by
        // that id.
        weaponList.Add(new WeaponAbility() { _id = code++, _name = "뿅망치", _performance = "두더지 대신 뚝배기를 때려보자", _price = 300, });
        weaponList.Add(new WeaponAbility() { _id = code++, _name = "회초리", _performance = "어머니의 사랑이 담긴 회초리다", _price = 1500, });
        weaponList.Add(new WeaponAbility() { _id = code++, _name = "나무방망이", _performance = "공이 시원시원하게 날라갈 것 같다", _price = 9000, });
        weaponList.Add(new WeaponAbility() { _id = code++, _name = "G.USP", _performance = "원거리 공격이 가능한 약한 권총이다", _price = 11000, _isGun = true, _delay = 0.2f, });
        weaponList.Add(new WeaponAbility() { _id = code++, _name = "단검", _performance = "공격 범위는 짧지만 꽤 아파보이는 검이다", _price = 17500, });
        weaponList.Add(new WeaponAbility() { _id = code++, _name = "윈체스터", _performance = "맞으면 구멍이 무시무시할듯한 총이다", _price = 21000, _isGun = true, _delay = 1f, _angle = 3 });
        weaponList.Add(new WeaponAbility() { _id = code++, _name = "전설의 프라이팬", _performance = "당신이 생각하는 그 프라이팬이다", _price = 37000, });
        weaponList.Add(new WeaponAbility() { _id = code++, _name = "AK-48", _performance = "연발이 가능한 강력한 소총이다", _price = 46500, _isGun = true, _delay = 0f, _angle = 1.5f });
        weaponList.Add(new WeaponAbility() { _id = code++, _name = "Light Saver", _performance = "외계 종족을 납치해 만든 무기이다", _price = 74800, });
        weaponList.Add(new WeaponAbility() { _id = code++, _name = "M124 미니건", _performance = "세상을 초토화시킬 무기이다.", _price = 82600, _isGun = true, _delay = 0f, _angle = 0.7f, });
    }

    // 아이템 데이터 초기화
    void ItemInit() {
        int code = 0;
        itemList.Add(new ItemData() { _id = code++, _type = 0, _name = "돼지 인형", _performance = "1판동안 골드를 2배 획득한다.", _isDiamond = true, _price = 5, _goldBuff = 2, _amount = 1});
        itemList.Add(new ItemData() { _id = code++, _type = 0, _name = "복주머니", _performance = "1판동안 골드를 3배 획득한다.", _isDiamond = true, _price = 9, _goldBuff = 3, _amount = 3 });
        itemList.Add(new ItemData() { _id = code++, _type = 1, _name = "기도", _performance = "1판동안 경험치를 2배 획득한다.", _isDiamond = true, _price = 4, _expBuff = 2, _amount = 1 });
        itemList.Add(new ItemData() { _id = code++, _type = 1, _name = "사제의 축복", _performance = "1판동안 경험치를 3배 획득한다.", _isDiamond = true, _price = 7, _expBuff = 3, _amount = 3 });
    }

    // 무기별 공격력 설정
    void WeaponAdInit() {
        // 해금된 값
        for (int i = 0; i < invenWeapon.Length; i++) {
            if(i == 0) {
                weaponAd[i] = 1;
            } else {
                weaponAd[i] = i + i;
            }

            // This chain overwrites the one above. Examples: i=1→6, i=2→12, i=3→6 (18-12), i=4→24,
            // i=5→10. Odd i above 2 gets 2*i.
            if(i == 0) {
                weaponAd[i] = 1;
            } else if(i > 2 && i % 2 == 1) {
                weaponAd[i] = i * 6 - i * 4;
            } else {
                weaponAd[i] = i * 6;
            }
        }

        // 판매되는 공식 값
        for (int i = 0; i < weaponList.Count; i++) {
            if (i == 0) {
                weaponList[i]._ad = 1;
            } else {
                weaponList[i]._ad = i + i;
            }

            // Shop _ad for odd i above 2 is i*36; otherwise it is i*12. Examples: i=1→12, i=3→108,
            // i=4→48.
            if (i == 0) {
                weaponList[i]._ad = 1;
            } else if (i > 2 && i % 2 == 1) {
                weaponList[i]._ad = i * 12 * 3;
            }
            else {
                weaponList[i]._ad = i * 12;
            }
        }
    }

    // 선택한 무기의 추가 공격력 반환
    public int GetWeaponAd(int code) {
        return weaponAd[code];
    }

    // 선택된 무기로 변경
    public void ChangeSelectAd(int code) {
        // selectAd uses the shop value _ad, not the per-weapon weaponAd that IncreaseWeaponAd
        // changes.
        selectAd = weaponList[code]._ad;
    }

    // 무기의 업그레이드 비용 초기화
    void UpgradeInit() {
        // 무기마다 업그레이드 횟수에 따라 비용 다름
        for (int i = 0; i < invenWeapon.Length; i++) {
            for (int j = 0; j < 30; j++) {
                // The base price scales with the weapon index, and each band adds a larger offset
                // to j. For weapon 0: j=0→100, j=4→500, j=5→800, j=9→1200, j=10→1500, j=20→3100.
                int price = (i + 1) * 100;   // 기본 가격
                if (j < 5) {
                    weaponUpgradePrice[i, j] = price * (j + 1);
                }
                else if (j < 10) {
                    weaponUpgradePrice[i, j] = price * (j + 3);
                }
                else if (j < 15) {
                    weaponUpgradePrice[i, j] = price * (j + 5);
                }
                else if (j < 20) {
                    weaponUpgradePrice[i, j] = price * (j + 7);
                }
                else if (j < 25) {
                    weaponUpgradePrice[i, j] = price * (j + 11);
                }
                else if (j < 30) {
                    weaponUpgradePrice[i, j] = price * (j + 15);
                }
            }
        }

        // 판매 무기의 업그레이드 가격 초기화
        for (int i = 0; i < weaponList.Count; i++) {
            // The price grows with the square of the index: i=0→80, i=9→8000.
            weaponList[i]._upgradePrice = (i + 1) * (i + 1) * 80;
        }
    }

    // 비용 얻기
    public int GetUpgradePrice(int code) {
        // code must be owned, because a count of -1 would be an out-of-range column.
        return weaponUpgradePrice[code, invenWeapon[code]];
    }

    // 무기의 공격력 증가
    public void IncreaseWeaponAd(int code, int value) {
        weaponAd[code] += value;
    }

    // 경험치 증가
    public void IncreaseExp(float exp) {
        this.exp += exp;   // 경험치 증가
        // At most one level is gained per call, and any exp above maxExp is dropped when exp
        // resets to 0.
        if(maxExp <= this.exp) {
            level++;       // 레벨 1 증가
            this.exp = 0;
            // After the first level the curve is level*13, so level 2 needs 26 and level 3 needs
            // 39. The starting value is 10.
            maxExp = level * 10 + level * 3;

            // 보상
            diamond += Random.Range(2, 5);  // 레벨업시 다이아 2~4개 랜덤 지급
        }
        // uiManager must be set before this runs.
        uiManager.RefreshInfo();
    }
    
    // 골드 증가
    public void IncreaseGold(int gold) {  
        this.gold += gold;
    }

    // 골드 감소
    public void DecreaseGold(int gold) {
        // gold is not clamped, so it goes negative if the amount is larger than the balance.
        this.gold -= gold;
    }

    // 다이아몬드 증가
    public void IncreaseDiamond(int diamond) {
        this.diamond += diamond;
    }

    // 다이아몬드 감소
    public void DecreaseDiamond(int diamond) {
        // Like gold, diamond is not clamped at zero.
        this.diamond -= diamond;
    }

    // 특정 무기 보유량 반환
    public int GetWeapon(int code) {
        return invenWeapon[code];
    }

    // 특정 아이템 보유량 반환
    public int GetItem(int code) {
        return invenItem[code];
    }

    // 특정 무기 보유량 증가
    public void IncreaseWeapon(int code) {
        invenWeapon[code]++;
    }

    // 특정 무기 보유량 감소
    public void DecreaseWeapon(int code) {
        invenWeapon[code]--;
    }

    // 특정 아이템 보유량 증가
    public void IncreaseItem(int code) {
        invenItem[code]++;
    }

    // 특정 아이템 보유량 감소
    public void DecreaseItem(int code) {
        invenItem[code]--;
    }

    public void SetUIManager(UIManager uiManager) {
        this.uiManager = uiManager;
    }

    // 현재 보유 골드 반환
    public int GetGold() {
        return gold;
    }

    // 현재 보유 다이아몬드 반환
    public int GetDiamond() {
        return diamond;
    }

    // 레벨 반환
    public int GetLevel() {
        return level;
    }

    // 경험치 반환
    public float GetExp() {
        return exp;
    }

    // 최대 경험치 반환
    public float GetMaxExp() {
        return maxExp;
    }

    // 공격력 반환
    public int GetAd() {
        return selectAd;
    }

    // 장착한 무기 인덱스 반환
    public int GetEquipWeapon(int index) {
        return equipWeapon[index];
    }

    // 장착한 무기 변경
    public void SetEquipWeapon(int index, int code) {
        equipWeapon[index] = code;
    }

    // 치트
    public void CheatGold() {
        IncreaseGold(10000);     // 골드 10000원 증가
    }
}
