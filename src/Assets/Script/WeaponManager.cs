/*
 * Drives a weapon cursor that follows the mouse on a UI canvas, swings or fires while the left
 * button is held, and damages monsters its 2D trigger overlaps. Start spends buff items, fills the
 * three weapon-slot buttons and picks a weapon. Update feeds CheckClick, which starts the Attack
 * coroutine whenever no cooldown is running. Attack sets the isAttack and isWait flags that the
 * trigger callbacks read to decide whether hits count and whether monster invincibility may end.
 * ChangeWeapon loads per-weapon stats from GameManager and cancels any running attack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponManager : MonoBehaviour
{
    [SerializeField]
    private GameObject canvas;
    [SerializeField]
    private GameObject stageClear;
    [SerializeField]
    private GameObject hitEffect;
    [SerializeField]
    private GameObject slashEffect;
    [SerializeField]
    private GameObject shotEffect;
    [SerializeField]
    private GameObject bullet;
    /// <summary>
    /// Cap on hits per swing; OnTriggerStay2D counts up to it, and Attack resets the count only
    /// after its closing delay.
    /// </summary>
    private int maxAttackCount = 5;
    [SerializeField]
    private float attackSpeed = 0.01f;
    [SerializeField]
    private AudioSource weaponSource;
    [SerializeField]
    private AudioSource monsterSource;
    [SerializeField]
    private AudioClip[] weaponClip;
    /// <summary>
    /// Indexed by weapon code, the same index used for weaponClip and GameManager.weaponList.
    /// </summary>
    [SerializeField]
    private Sprite[] weaponImage = new Sprite[15];

    public int selectedWeapon;
    private int weaponCode, currentAttackCount;
    /// <summary>
    /// Placeholder values; ChangeWeapon overwrites both from the selected weapon's entry.
    /// </summary>
    private float angle = 2f,delay = 1f;
    private bool isClick, isAttack, isWait, isGun;
    public bool isClear;
    public bool isGoldBuff, isExpBuff;

    private GameManager gameManager;

    [SerializeField]
    private GameObject[] buttonChangeWeapon = new GameObject[3];

    void Start()
    {

        gameManager = GameManager.instance;
        // Consumes at most one item with _type 0, the first with a positive count, to turn on the
        // gold buff for this stage.
        for(int i = 0; i < gameManager.itemList.Count; i++)
        {
            if(gameManager.itemList[i]._count > 0 && gameManager.itemList[i]._type == 0)
            {
                isGoldBuff = true;
                gameManager.itemList[i]._count--;
                break;
            }
        }
        // Same as above for _type 1 and the experience buff.
        for (int i = 0; i < gameManager.itemList.Count; i++)
        {
            if (gameManager.itemList[i]._count > 0 && gameManager.itemList[i]._type == 1)
            {
                isExpBuff = true;
                gameManager.itemList[i]._count--;
                break;
            }
        }
        for (int i = 0; i < 3; i++)
        {
            // A slot holding -1 is empty and shows the placeholder icon.
            if (gameManager.GetEquipWeapon(i) == -1)
            {
                buttonChangeWeapon[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/Icons/none");
            }
            else
            {
                buttonChangeWeapon[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/Icons/weapon" + gameManager.GetEquipWeapon(i));
            }
            // Once selectedWeapon is set, this test fails for later slots, so only the first
            // equipped slot is chosen.
            if (gameManager.selectedWeapon == -1 && gameManager.GetEquipWeapon(i) != -1)
            {
                gameManager.selectedWeapon = gameManager.GetEquipWeapon(i);
                ChangeWeapon(i);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

        CheckClick();
    }

    public void StageClear()
    {
        isClear = true;
        stageClear.SetActive(true);
        // Shows the halved totals; integer division rounds down, so a stage gold of 15 pays 7.
        stageClear.transform.Find("Image").Find("TextReward").GetComponent<Text>().text = "보상 : 골드 + "+ gameManager.stageGold / 2 + "     경험치 + "+gameManager.stageExp / 2;
        stageClear.transform.Find("Image").Find("Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/SelectMap/MapIcon"+ gameManager.currentStage);
        gameManager.IncreaseGold(gameManager.stageGold / 2);
        gameManager.IncreaseExp(gameManager.stageExp / 2);
        // Cleared so the same stage rewards are not paid twice.
        gameManager.stageGold = 0;
        gameManager.stageExp = 0;
    }

    public void CheckClick()
    {
        // The cursor object sits at the mouse's screen position, so it must live on a screen-space
        // canvas.
        transform.position = Input.mousePosition;
        if (Input.GetMouseButton(0))
        {
            if (!isClick)
            {
                isClick = true;
            }
            // StartCoroutine runs Attack up to its first yield at once, so isWait is already true
            // before the next frame and a held button cannot start overlapping swings.
            if (!isWait)
            {
                StartCoroutine(Attack());
            }
        }
        else
        {
            if (isClick)
            {
                isClick = false;
            }
        }
    }

    public void ChangeWeapon(int index)
    {

        // Empty slots are ignored, and the current weapon and any running attack are kept.
        if (gameManager.GetEquipWeapon(index) == -1)
        {
            return;
        }
        // Stopping the coroutine mid-swing leaves the rotation and flags wherever they were, so
        // the lines below reset them by hand.
        StopAllCoroutines();

        transform.GetComponent<Image>().sprite = weaponImage[gameManager.GetEquipWeapon(index)];
        GetComponent<RectTransform>().sizeDelta = GetComponent<Image>().sprite.rect.size;
        GetComponent<BoxCollider2D>().size = GetComponent<RectTransform>().sizeDelta;
        // Shifts the collider left and up in proportion to the sprite; a 130 by 76 sprite gives an
        // offset of (-40, 20).
        GetComponent<BoxCollider2D>().offset = new Vector2(GetComponent<RectTransform>().sizeDelta.x / -3.25f, GetComponent<RectTransform>().sizeDelta.y / 3.8f);
        transform.rotation = Quaternion.identity;
        isAttack = false;
        isWait = false;
        isGun = gameManager.weaponList[gameManager.GetEquipWeapon(index)]._isGun;
        angle = gameManager.weaponList[gameManager.GetEquipWeapon(index)]._angle;
        delay = gameManager.weaponList[gameManager.GetEquipWeapon(index)]._delay;
        weaponCode = gameManager.GetEquipWeapon(index);
        gameManager.ChangeSelectAd(gameManager.GetEquipWeapon(index));
        weaponSource.clip = weaponClip[gameManager.GetEquipWeapon(index)];
    }

    IEnumerator Attack()
    {
        // isAttack stays true only for the first sweep, the window in which trigger contacts count
        // as hits; isWait stays true until the closing delay ends.
        isAttack = true;
        isWait = true;
        if (gameManager.isSound)
        {
            weaponSource.Play();
        }

        if (isGun)
        {
            // The bullet spawns one cursor width to the left, half a height up, and gets the
            // effect and canvas it needs before being parented to the canvas.
            GameObject bulletInstance = Instantiate(bullet);
            bulletInstance.GetComponent<BulletController>().shotEffect = shotEffect;
            bulletInstance.GetComponent<BulletController>().canvas = canvas;
            bulletInstance.transform.position = new Vector2(transform.position.x - transform.GetComponent<RectTransform>().rect.width, transform.position.y + transform.GetComponent<RectTransform>().rect.height / 2);
            bulletInstance.transform.SetParent(canvas.transform);
            // A weapon whose delay is exactly 1 fires two more bullets, half a height below and
            // level with the cursor.
            if (delay == 1)
            {
                bulletInstance = Instantiate(bullet);
                bulletInstance.GetComponent<BulletController>().shotEffect = shotEffect;
                bulletInstance.GetComponent<BulletController>().canvas = canvas;
                bulletInstance.transform.position = new Vector2(transform.position.x - transform.GetComponent<RectTransform>().rect.width, transform.position.y - transform.GetComponent<RectTransform>().rect.height / 2);
                bulletInstance.transform.SetParent(canvas.transform);
                bulletInstance = Instantiate(bullet);
                bulletInstance.GetComponent<BulletController>().shotEffect = shotEffect;
                bulletInstance.GetComponent<BulletController>().canvas = canvas;
                bulletInstance.transform.position = new Vector2(transform.position.x - transform.GetComponent<RectTransform>().rect.width, transform.position.y);
                bulletInstance.transform.SetParent(canvas.transform);
            }

            Vector3 maxRot = Vector3.back * angle;

            // Each step rotates by a growing increment of i times attackSpeed and stops once that
            // increment reaches angle. With angle 2 and attackSpeed 0.01 it runs 199 steps and
            // turns about 199 degrees in total.
            for (int i = 1; i <= 300; i++)
            {
                Vector3 currentRot = Vector3.back * i * attackSpeed;

                if (maxRot.z < currentRot.z)
                {
                    transform.Rotate(currentRot);
                }
                else
                {
                    break;
                }

                yield return new WaitForSeconds(0.01f);
            }
            isAttack = false;
            yield return new WaitForSeconds(0.05f);

            // The return sweep uses the same increments in the opposite direction, so the weapon
            // ends at its starting rotation when angle and attackSpeed are unchanged.
            maxRot = Vector3.forward * angle;

            for (int i = 1; i <= 300; i++)
            {
                Vector3 currentRot = Vector3.forward * i * attackSpeed;

                if (maxRot.z > currentRot.z)
                {
                    transform.Rotate(currentRot);
                }
                else
                {
                    break;
                }
                yield return new WaitForSeconds(0.01f);
            }
        }
        else
        {
            Vector3 maxRot = Vector3.forward * angle;

            // Melee weapons swing the other way first and are capped at 150 steps, at most about
            // 113 degrees at attackSpeed 0.01.
            for (int i = 1; i <= 150; i++)
            {
                Vector3 currentRot = Vector3.forward * i * attackSpeed;

                if (maxRot.z > currentRot.z)
                {
                    transform.Rotate(currentRot);
                }
                else
                {
                    break;
                }
                yield return new WaitForSeconds(0.01f);
            }
            isAttack = false;
            yield return new WaitForSeconds(0.05f);

            maxRot = Vector3.back * angle;

            for (int i = 1; i <= 150; i++)
            {
                Vector3 currentRot = Vector3.back * i * attackSpeed;

                if (maxRot.z < currentRot.z)
                {
                    transform.Rotate(currentRot);
                }
                else
                {
                    break;
                }

                yield return new WaitForSeconds(0.01f);
            }
        }

        // Cooldown after the sweeps, taken from the weapon's _delay; a new attack and a fresh hit
        // budget start only after it.
        yield return new WaitForSeconds(delay);
        isWait = false;
        currentAttackCount = 0;
    }

    public void OnTriggerStay2D(Collider2D other)
    {
        if (isAttack)
        {
            if (currentAttackCount < maxAttackCount)
            {
                // Skipping invincible monsters keeps one swing from hitting the same monster on
                // every frame it stays inside the trigger.
                if (!other.GetComponent<MonsterController>().GetInvincible())
                {
                    currentAttackCount++;
                    other.GetComponent<MonsterController>().Attack();

                    GameObject effect = GameObject.Instantiate(hitEffect, other.transform.position, Quaternion.identity);
                    effect.transform.SetParent(canvas.transform);
                    effect.transform.position = other.transform.position;
                    // The random scale and tilt make repeated hit effects look different from one
                    // another.
                    effect.transform.localScale = effect.transform.localScale * Random.Range(0.7f, 1f);
                    effect.transform.Rotate(Vector3.forward * Random.Range(0, 50));

                }
            }
        }
        // Between attacks every overlapping monster loses its invincibility, so the next swing can
        // hit it again.
        if (!isWait)
        {
            other.GetComponent<MonsterController>().StopInvincible();
        }
    }

    public void OnTriggerExit2D(Collider2D other)
    {
        // Ends invincibility for a monster that leaves the trigger, unless the cooldown is still
        // running.
        if (!isWait)
        {
            other.GetComponent<MonsterController>().StopInvincible();
        }
    }
}
