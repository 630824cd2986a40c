/*
 * Builds a table of 21 monster kinds, three per stage, then spawns monsters for the current stage
 * from a self-restarting coroutine. Start picks the stage's hit and death sounds and calls
 * ScriptInit, which fills monsterList and starts SpawnMonster. Each spawn clones the prefab under
 * this object and passes the chosen entry's stats to MonsterController.SetMonster. Normal monsters
 * keep coming until killCount is 30 or more at a spawn; then one boss appears and the loop ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonsterManager : MonoBehaviour
{
    private GameManager gameManager = null;

    [SerializeField]
    private GameObject monster;

    public AudioSource hitSource;
    public AudioSource deadSource;

    [SerializeField]
    private AudioClip[] hitClip;
    [SerializeField]
    private AudioClip[] deadClip;
        
    public AudioClip currentHitClip;
    public AudioClip currentDeadClip;
    
    // 보스가 등장했다면 true
    private bool isSpawnBoss = false;

    public List<Monster> monsterList;
    public Sprite[] monsterSprite;
    private Sprite[] monsterSprites;
    private int id = 0;   
    private int monsterType = -1;

    void Start()
    {
        gameManager = GameManager.instance;

        hitSource.clip = hitClip[gameManager.currentStage];
        // deadClip may hold fewer clips than there are stages, so it is bounds-checked; hitClip is
        // indexed directly and needs one clip per stage.
        if(deadClip.Length > gameManager.currentStage)
        {
            deadSource.clip = deadClip[gameManager.currentStage];
        }
               
        ScriptInit();
    }

    public void ScriptInit()
    {
        // stage 1
        AddMonster(6, 100, 5, 7, false);
        AddMonster(9, 70, 6, 8, false);
        AddMonster(30, 50, 50, 70, true);

        // stage 2
        AddMonster(40, 150, 10, 15, false);
        AddMonster(60, 120, 12, 17, false);
        AddMonster(200, 100, 100, 150, true);

        // stage 3
        AddMonster(180, 80, 20, 30, false);
        AddMonster(200, 60, 23, 33, false);
        AddMonster(700, 50, 200, 830, true);

        // stage 4
        AddMonster(400, 50, 40, 60, false);
        AddMonster(430, 40, 44, 64, false);
        AddMonster(2300, 20, 400, 600, true);

        // stage 5
        AddMonster(820, 60, 80, 120, false);
        AddMonster(850, 50, 85, 125, false);
        AddMonster(7000, 30, 600, 1200, true);

        // stage 6
        AddMonster(1500, 70, 160, 240, false);
        AddMonster(1550, 60, 166, 246, false);
        AddMonster(800, 45, 1600, 2400, true);

        // stage 7
        AddMonster(2000, 100, 320, 480, false);
        AddMonster(2100, 95, 327, 487, false);
        AddMonster(9000, 80, 3200, 4800, true);
                
        // Entries go in stage order, two normals and then a boss, so stage n starts at index n*3:
        // stage 2 gives 6, with normals 6 and 7 and boss 8. Meant to run once; another call
        // appends more entries and starts a second spawn loop.
        monsterType = gameManager.currentStage * 3;
        StartCoroutine(SpawnMonster());
    }

    // 몬스터를 리스트에 넣어주는 함수
    void AddMonster(int _hp, int _speed, int _exp, int _gold, bool _isBoss)
    {
        // Loads the sprites at the path ending in the current id, so ids must match the asset
        // order. Argument order is hp, speed, exp, gold, while SetMonster takes gold before exp.
        monsterSprite = Resources.LoadAll<Sprite>("Sprites/Character/Monster/monster"+id);
        monsterList.Add(new Monster{id = id++, sprite = monsterSprite, hp = _hp, speed = _speed, exp = _exp, gold = _gold, isBoss = _isBoss});
    }   

    IEnumerator SpawnMonster()
    {               
        GameObject monster = null;
        if (isSpawnBoss == false)
        {           
            int monsterId;

            // Setting isSpawnBoss makes the next restart skip the body, which ends spawning.
            if (gameManager.killCount >= 30 && isSpawnBoss == false)                            //보스 소환
            {
                isSpawnBoss = true;
                monsterId = monsterType + 2;
                monster = Instantiate(this.monster, transform.position, Quaternion.identity);
            }
            else
            {
                // Integer Random.Range excludes the upper bound, so this picks monsterType or
                // monsterType+1 and never the boss.
                monsterId = Random.Range(monsterType, monsterType + 2);          // 일반 몬스터 2마리 중 하나 랜덤 소환
                monster = Instantiate(this.monster, transform.position, Quaternion.identity);                                           
            }

            monster.transform.SetParent(transform);
            // Integer ranges give an x offset of 0 to 299 and a y offset of -150 to 149.
            monster.transform.position = new Vector3(transform.position.x + Random.Range(0, 300), transform.position.y + Random.Range(-150, 150), transform.position.z);   // y축 +- 150
            monster.GetComponent<MonsterController>().SetMonster(monsterList[monsterId].hp, monsterList[monsterId].speed, monsterList[monsterId].gold, monsterList[monsterId].exp, monsterList[monsterId].isBoss, monsterList[monsterId].sprite);

            // The wait is set per stage for stages 0 through 6, and the loop goes on by starting a
            // fresh copy of itself.
            switch (gameManager.currentStage)
            {
                case 0:
                    yield return new WaitForSeconds(0.8f);
                    break;
                case 1:
                    yield return new WaitForSeconds(0.6f);
                    break;
                case 2:
                    yield return new WaitForSeconds(0.9f);
                    break;
                case 3:
                    yield return new WaitForSeconds(1f);
                    break;
                case 4:
                    yield return new WaitForSeconds(0.8f);
                    break;
                case 5:
                    yield return new WaitForSeconds(0.7f);
                    break;
                case 6:
                    yield return new WaitForSeconds(0.9f);
                    break;
            }
            StartCoroutine(SpawnMonster());
        }
    }   
}
