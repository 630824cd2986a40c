/*
 * Runs one spawned monster: SetMonster fills its stats and starts the frame animation, then each
 * Update moves it right, refits its size and hit box, and mirrors hp on a slider. Attack lowers hp
 * by the player's damage. Once hp is zero, the next Update pays gold, exp and kill counts to
 * GameManager, records a stage clear for a boss, and destroys the monster and its slider.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;

public class MonsterController : MonoBehaviour
{
    private GameManager gameManager = null;

    [SerializeField]
    private Slider sliderHp;
    public AudioSource audioSource;
    public AudioClip hitClip;
    public AudioClip deadClip;

    public Sprite[] sprite;
    public int id;
    public int hp;
    public int speed;
    public int exp;
    public int gold;
    public bool isBoss;
    
    private bool invincible = false;

    private Image image;
    private float width;
    private float height;
    
    private WeaponManager weaponManager;
    private MonsterManager monsterManager;
        
    void Start()
    {
        gameManager = GameManager.instance;
        weaponManager = GameObject.Find("Weapon").GetComponent<WeaponManager>();
        monsterManager = GameObject.Find("SpawnZone").GetComponent<MonsterManager>();
    }

    void Update()
    {
        // When the weapon side reports a clear, each remaining monster removes itself.
        if(weaponManager.isClear == true)
        {
            Destroy(gameObject);
        }

        if (hp <= 0)
        {
            if(gameManager.isSound == true)
            {
                // 몬스터 사망 사운드
                monsterManager.deadSource.Play();
            }

            // 착용중인 무기에서 골드 상승 효과가 존재한다면 골드 획득량이 증가
            if (weaponManager.isGoldBuff == true)
            {
                gameManager.IncreaseGold(gold);
            }
            // 착용중인 무기에서 경험치 상승 효과가 존재한다면 경험치 획득량이 증가
            if (weaponManager.isExpBuff == true)
            {
                gameManager.IncreaseExp(exp);
            }

            gameManager.IncreaseGold(gold);             //farm
            gameManager.IncreaseExp(exp);
            
            // 착용중인 무기에서 골드 상승 효과가 존재한다면 골드 획득량이 증가
            if (weaponManager.isGoldBuff == true)
            {          
                gameManager.stageGold += gold;        //stage
            }
            // 착용중인 무기에서 경험치 상승 효과가 존재한다면 경험치 획득량이 증가
            if (weaponManager.isExpBuff == true)
            {
                gameManager.stageExp += exp;
            }

            gameManager.stageGold += gold;              //stage
            gameManager.stageExp += exp;
            // MonsterManager compares killCount against 30 to decide when the boss spawns.
            gameManager.killCount++;
            gameManager.totalKillCount++;

            if (isBoss == true)
            {
                // clearStage only rises, so beating an earlier stage's boss again keeps the higher
                // record.
                if (gameManager.clearStage < gameManager.currentStage)
                {
                    gameManager.clearStage = gameManager.currentStage;
                }
                
                GameObject.Find("Weapon").GetComponent<WeaponManager>().StageClear();
            }

            Destroy(sliderHp.gameObject);
            Destroy(gameObject);
        }

        else
        {
            // Frames can differ in size, so the rect and hit box are refit to the current frame
            // every frame. image is only set in MonsterInit, so SetMonster must run before the
            // first Update.
            GetComponent<RectTransform>().sizeDelta = new Vector2(image.sprite.rect.width, image.sprite.rect.height);
            GetComponent<BoxCollider2D>().size = new Vector2(image.sprite.rect.width, image.sprite.rect.height);
        }

        Move();
        sliderHp.value = hp;
    }

    void MonsterInit()
    {
        // maxValue comes from the starting hp, so the bar is full at spawn.
        sliderHp.maxValue = hp;
        sliderHp.value = hp;
        image = GetComponent<Image>();

        // 보스일 경우 크기를 1.8배
        if (isBoss == true)
        {
            gameObject.transform.localScale = new Vector2(1.8f, 1.8f);
        }

        StartCoroutine(Animation());
    }

    void Move()
    {
        // Moves speed units per second along local x; at speed 100 and 50 fps that is 2 units a
        // frame.
        gameObject.transform.Translate(Vector2.right * speed * Time.deltaTime);
    }

    public void Attack()
    {
        if(gameManager.isSound == true)
        {
            // 몬스터 타격 사운드
            monsterManager.hitSource.Play();
        }

        hp -= gameManager.GetAd();
        // Only set here and cleared by StopInvincible; this class never reads it, so hit cooldown
        // is up to callers of GetInvincible.
        invincible = true;
    }    

    public bool GetInvincible()
    {
        return invincible;
    }

    public void StopInvincible()
    {
        invincible = false;
    }

    public void SetMonster(int hp, int speed, int gold, int exp, bool isBoss, Sprite[] sprite)
    {
        this.hp = hp;
        this.speed = speed;
        this.gold = gold;
        this.exp = exp;
        this.isBoss = isBoss;
        this.sprite = sprite;
        MonsterInit();
    }

    IEnumerator Animation()
    {
        // Shows each frame for 0.1 s, then restarts itself to keep looping.
        for (int i = 0; i < sprite.Length; i++)
        {
            image.sprite = sprite[i];
            yield return new WaitForSeconds(0.1f);
        }

        StartCoroutine(Animation());
    }
}
