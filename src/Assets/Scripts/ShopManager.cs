/*
 * Builds the shop list at startup: one row per weapon, then one row per item, all under the scroll
 * content object. It filters that list by tag and runs the buy and upgrade dialogs. A row click
 * stores the selection in the buy fields through ShowBuy. Buy then charges gold or diamonds
 * through GameManager and rewrites that row's text. Rows are found by child index, with weapon
 * rows first and item rows after them, so the creation order in Start must hold.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 상점 패널 제어
/// </summary>

public class ShopManager : MonoBehaviour
{
    /// <summary>
    /// Content object whose children are the shop rows; the Show methods resize its RectTransform
    /// to match how many rows are active.
    /// </summary>
    [SerializeField] GameObject scrollSellList;
    /// <summary>
    /// Hidden by CloseBuy after every Buy, whether the purchase succeeded or failed.
    /// </summary>
    [SerializeField] GameObject panelBuy;
    /// <summary>
    /// Hidden by CloseUpgrade after every UpgradeToGold, whether the upgrade succeeded or not.
    /// </summary>
    [SerializeField] GameObject panelUpgrade;
    [SerializeField] EquipManager equipManager;
    [SerializeField] UIManager uiManager;

    // 상점 타입
    enum ShopType
    {
        /// <summary>
        /// Cast to int (eWeapon 0, eItem 1) and passed as the type argument of ShowBuy, which then
        /// picks weaponList or itemList.
        /// </summary>
        eWeapon,
        eItem
    }

    // 상점 버튼 프리팹
    GameObject buttonWeapon;
    /// <summary>
    /// Loaded in Start; each Create method instantiates one copy per list entry.
    /// </summary>
    GameObject buttonItem;

    // 판매 정보 객체
    SellInformation sellInformation;

    // 게임 매니저 인스턴스
    GameManager gameManager;

    // 구입 정보 변수
    int buyType = -1;
    /// <summary>
    /// Set by ShowBuy to the entry's _id and then used by Buy both as a list index and as a child
    /// index, so _id must equal the entry's list position.
    /// </summary>
    int buyCode = -1;
    string buyName;
    /// <summary>
    /// Stays -1 until ShowBuy runs at least once.
    /// </summary>
    int buyPrice = -1;

    // 강화 정보 변수
    string upgradeName;
    /// <summary>
    /// The weapon's list index, which is also its row's child index.
    /// </summary>
    int upgradeCode = -1;
    string upgradePerformance;
    /// <summary>
    /// The price read when the panel opened; UpgradeToGold charges this value, not the doubled
    /// price it writes back.
    /// </summary>
    int upgradePrice = -1;
    /// <summary>
    /// Set only for items; Buy reads it only on the item branch, so a value left over from an
    /// earlier item does not affect weapons.
    /// </summary>
    bool isDiamond;

    // Start is called before the first frame update
    void Start()
    {
        // Must be assigned before CreateWeapon and CreateItem, which read its lists.
        gameManager = GameManager.instance;

        buttonWeapon = Resources.Load<GameObject>("Prefabs/ButtonWeapon");
        buttonItem = Resources.Load<GameObject>("Prefabs/ButtonItem");

        // Weapons are parented first, so item k ends up at child index weaponList.Count + k, which
        // Buy relies on.
        CreateWeapon();
        CreateItem();

        // Sizes the scroll content for the full list.
        ShowAll();
    }

    /// <summary>
    /// 판매-> 모두
    /// </summary>
    public void ShowAll()
    {
        int shownCount = 0;

        for (int i = 0; i < scrollSellList.transform.childCount; ++i)
        {
            scrollSellList.transform.GetChild(i).gameObject.SetActive(true);
            shownCount++;
        }

        // Extends the content downward by 212 units for each shown row past three. For example, 5
        // rows gives -424 and 3 rows gives 0.
        scrollSellList.GetComponent<RectTransform>().offsetMin = new Vector2(0, -212 * (shownCount - 3));
        // A zero offsetMax keeps the top edge pinned to the parent, so only the bottom moves.
        scrollSellList.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
    }

    /// <summary>
    /// 판매-> 무기
    /// </summary>
    public void ShowWeapon()
    {
        int shownCount = 0;

        for (int i = 0; i < scrollSellList.transform.childCount; ++i)
        {
            // Only rows whose tag exactly matches "Weapon" stay active; every other row is
            // deactivated, so untagged rows disappear in this view.
            if (scrollSellList.transform.GetChild(i).tag == "Weapon")
            {
                scrollSellList.transform.GetChild(i).gameObject.SetActive(true);
                shownCount++;
            }
            else
            {
                scrollSellList.transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        scrollSellList.GetComponent<RectTransform>().offsetMin = new Vector2(0, -212 * (shownCount - 3));
        scrollSellList.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
    }

    /// <summary>
    /// 판매-> 아이템
    /// </summary>
    public void ShowItem()
    {
        int shownCount = 0;

        for (int i = 0; i < scrollSellList.transform.childCount; ++i)
        {
            // Same filter as ShowWeapon, but matching "Item".
            if (scrollSellList.transform.GetChild(i).tag == "Item")
            {
                scrollSellList.transform.GetChild(i).gameObject.SetActive(true);
                shownCount++;
            }
            else
                scrollSellList.transform.GetChild(i).gameObject.SetActive(false);
        }

        scrollSellList.GetComponent<RectTransform>().offsetMin = new Vector2(0, -212 * (shownCount - 3));
        scrollSellList.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
    }

    /// <summary>
    /// 무기 판매 화면 생성
    /// </summary>
    void CreateWeapon()
    {
        for (int i = 0; i < gameManager.weaponList.Count; ++i)
        {
            // Instantiated without a parent; SetParent below attaches it.
            GameObject button = Instantiate(buttonWeapon);
            button.transform.Find("TextName").GetComponent<Text>().text = gameManager.weaponList[i]._name;
            button.transform.Find("TextPerformance").GetComponent<Text>().text = gameManager.weaponList[i]._performance;
            button.transform.Find("TextPrice").GetComponent<Text>().text = gameManager.weaponList[i]._price.ToString() + "골드";
            // The icon is chosen by list position i; ShowUpgrade builds the same path from its id.
            button.transform.Find("ImageWeapon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/Icons/weapon" + i);

            // A per-iteration copy, so each listener captures its own index instead of the loop
            // variable that ends at Count.
            int index = i;

            button.transform.Find("ButtonEquip").GetComponent<Button>().onClick.AddListener(() => uiManager.ShowEquip(gameManager.weaponList[index]._id));
            // Clicking the icon always calls ShowUpgrade, which returns at once for weapons not
            // owned.
            button.transform.Find("ImageWeapon").GetComponent<Button>().onClick.AddListener(() => ShowUpgrade(index));

            // Owned weapons hide the price and show their level, for example "Sword +2"; weapons
            // not owned hide the equip button instead.
            if (gameManager.weaponList[i]._isHave)
            {
                button.transform.Find("TextPrice").gameObject.SetActive(false);
                button.transform.Find("TextName").GetComponent<Text>().text = gameManager.weaponList[i]._name + " +" + gameManager.weaponList[i]._upgradeLevel;
            }
            else
            {
                button.transform.Find("ButtonEquip").gameObject.SetActive(false);
            }

            // Overwrites the performance text set above, adding the current _ad as a damage line.
            button.transform.Find("TextPerformance").GetComponent<Text>().text = gameManager.weaponList[i]._performance + "\n\n +" + gameManager.weaponList[i]._ad + "데미지";
            // Appends the row as the last child, so rows follow list order.
            button.transform.SetParent(scrollSellList.transform);

            // The whole row opens the buy dialog; ShowBuy ignores weapons already owned.
            button.GetComponent<Button>().onClick.AddListener(() => ShowBuy(gameManager.weaponList[index]._id, (int)ShopType.eWeapon));
        }
    }

    /// <summary>
    /// 아이템 판매 생성
    /// </summary>
    void CreateItem()
    {
        for (int i = 0; i < gameManager.itemList.Count; ++i)
        {
            GameObject button = Instantiate(buttonItem);

            button.transform.Find("TextName").GetComponent<Text>().text = gameManager.itemList[i]._name;
            button.transform.Find("TextPerformance").GetComponent<Text>().text = gameManager.itemList[i]._performance;

            // The currency label follows _isDiamond, which Buy also uses to choose which balance
            // to charge.
            if (gameManager.itemList[i]._isDiamond)
                button.transform.Find("TextPrice").GetComponent<Text>().text = gameManager.itemList[i]._price.ToString() + "다이아";
            else
                button.transform.Find("TextPrice").GetComponent<Text>().text = gameManager.itemList[i]._price.ToString() + "골드";

            button.transform.Find("ImageItem").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/Icons/item" + i);

            int index = i;
            // Replaces the plain performance text with the remaining count; Buy rewrites this same
            // text after a purchase.
            button.transform.Find("TextPerformance").GetComponent<Text>().text = gameManager.itemList[i]._performance + "\n\n남은 횟수 : " + gameManager.itemList[i]._count + "회";

            button.transform.SetParent(scrollSellList.transform);

            button.GetComponent<Button>().onClick.AddListener(() => ShowBuy(gameManager.itemList[index]._id, (int)ShopType.eItem));
        }
    }

    /// <summary>
    /// 구입 화면 보여주기
    /// </summary>
    /// <param name="id"> 구입 아이템 id </param>
    /// <param name="type"> 구입 아이템 타입 </param>
    public void ShowBuy(int id, int type)
    {
        // The confirm sound plays before the owned check, so it also sounds for weapons that are
        // already owned.
        if (GameManager.instance.isSound == true)
            AudioManager.instance.sourceBuyConfirm.Play();
        
        if (type == (int)ShopType.eWeapon)
        {
            // An owned weapon opens no panel and keeps the previous buy fields.
            if (gameManager.weaponList[id]._isHave) return;
            panelBuy.SetActive(true);

            buyType = type;
            buyName = gameManager.weaponList[id]._name;
            buyCode = gameManager.weaponList[id]._id;
            buyPrice = gameManager.weaponList[id]._price;
        }
        else
        {
            panelBuy.SetActive(true);

            buyType = type;
            buyName = gameManager.itemList[id]._name;
            buyCode = gameManager.itemList[id]._id;
            buyPrice = gameManager.itemList[id]._price;

            // Stored so Buy knows which balance to check and reduce.
            isDiamond = gameManager.itemList[id]._isDiamond;
        }
    }

    /// <summary>
    /// 구입
    /// </summary>
    public void Buy()
    {
        // Success flag that decides the sound and the totalBuyCount increment.
        bool checkBuy = false;

        if (buyType == (int)ShopType.eWeapon)
        {
            // Equality is allowed: 100 gold with a price of 100 buys and leaves 0.
            if (gameManager.GetGold() - buyPrice >= 0)
            {
                gameManager.DecreaseGold(buyPrice);
                gameManager.weaponList[buyCode]._isHave = true;

                // buyCode serves directly as the child index, which holds because weapon rows
                // occupy the first weaponList.Count children.
                scrollSellList.transform.GetChild(buyCode).transform.Find("ButtonEquip").gameObject.SetActive(true);
                scrollSellList.transform.GetChild(buyCode).transform.Find("TextPrice").gameObject.SetActive(false);
                scrollSellList.transform.GetChild(buyCode).transform.Find("TextName").GetComponent<Text>().text = buyName + " +" + gameManager.weaponList[buyCode]._upgradeLevel;

                checkBuy = true;
            }
        }
        else
        {
            if (isDiamond)
            {
                if (gameManager.GetDiamond() - buyPrice >= 0)
                {
                    // The stock grows by _amount per purchase; for example, a count of 2 with an
                    // amount of 3 becomes 5.
                    gameManager.itemList[buyCode]._count += gameManager.itemList[buyCode]._amount;
                    gameManager.DecreaseDiamond(buyPrice);

                    gameManager.IncreaseItem(buyCode);

                    // 구입 후 개수 갱신
                    scrollSellList.transform.GetChild(buyCode + gameManager.weaponList.Count).transform.Find("TextPerformance").GetComponent<Text>().text = gameManager.itemList[buyCode]._performance + "\n\n남은 횟수 : " + gameManager.itemList[buyCode]._count + "회";

                    checkBuy = true;
                }
            }
            else
            {
                // Gold-priced items follow the same steps as the diamond branch, but check and
                // reduce gold.
                if (gameManager.GetGold() - buyPrice >= 0)
                {
                    gameManager.itemList[buyCode]._count += gameManager.itemList[buyCode]._amount;
                    gameManager.DecreaseGold(buyPrice);

                    gameManager.IncreaseItem(buyCode);

                    // 구입 후 개수 갱신
                    scrollSellList.transform.GetChild(buyCode + gameManager.weaponList.Count).transform.Find("TextPerformance").GetComponent<Text>().text = gameManager.itemList[buyCode]._performance + "\n\n남은 횟수 : " + gameManager.itemList[buyCode]._count + "회";

                    checkBuy = true;
                }
            }
        }

        if (checkBuy)
        {
            // Counted only on success; a failed purchase plays the failure sound instead.
            gameManager.totalBuyCount++;

            if (GameManager.instance.isSound == true)
                AudioManager.instance.sourceBuy.Play();
        }
        else
            if (GameManager.instance.isSound == true)
                AudioManager.instance.sourceBuyFailed.Play();

        // The panel closes whether or not the purchase went through.
        CloseBuy();
    }

    /// <summary>
    /// 구입 화면 닫기
    /// </summary>
    public void CloseBuy()
    {
        panelBuy.SetActive(false);
    }

    /// <summary>
    /// 강화 화면 보여주기
    /// </summary>
    /// <param name="id"> 강화 아이템 id </param>
    public void ShowUpgrade(int id)
    {
        if (GameManager.instance.isSound == true)
            AudioManager.instance.sourceBuyConfirm.Play();
        
        // Weapons not owned cannot be upgraded; the confirm sound above has already played.
        if (gameManager.weaponList[id]._isHave == false) return;

        panelUpgrade.SetActive(true);
        upgradeCode = id;

        upgradeName = gameManager.weaponList[id]._name;
        upgradePerformance = gameManager.weaponList[id]._performance;
        // Cached here, so any later change to _upgradePrice does not affect the charge for this
        // open panel.
        upgradePrice = gameManager.weaponList[id]._upgradePrice;

        panelUpgrade.transform.Find("ImageUpgrade").transform.Find("ImageWeapon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/Icons/weapon" + id);
        panelUpgrade.transform.Find("ImageUpgrade").transform.Find("TextPrice").GetComponent<Text>().text = upgradePrice.ToString() + "골드";
        panelUpgrade.transform.Find("ImageUpgrade").transform.Find("TextPrevAd").GetComponent<Text>().text = gameManager.weaponList[id]._ad.ToString();
        // The preview shows _ad + 1, matching the single point UpgradeToGold adds.
        panelUpgrade.transform.Find("ImageUpgrade").transform.Find("TextNextAd").GetComponent<Text>().text = (gameManager.weaponList[id]._ad + 1).ToString();
    }

    /// <summary>
    /// 강화 - 골드
    /// </summary>
    public void UpgradeToGold()
    {
        // Only gold is checked; with too little gold nothing changes, and the panel still closes
        // with no sound.
        if (gameManager.GetGold() >= upgradePrice)
        {
            // 강화
            gameManager.weaponList[upgradeCode]._upgradeLevel++;
            // The price doubles per level, for example 100, then 200, then 400, while this upgrade
            // is charged the cached pre-doubling price.
            gameManager.weaponList[upgradeCode]._upgradePrice *= 2;
            gameManager.weaponList[upgradeCode]._ad += 1;

            gameManager.DecreaseGold(upgradePrice);
            gameManager.totalUpgradeCount++;

            // Refreshes the row's name and damage in place, using the same formats as
            // CreateWeapon.
            scrollSellList.transform.GetChild(upgradeCode).transform.Find("TextName").GetComponent<Text>().text = upgradeName + " +" + gameManager.weaponList[upgradeCode]._upgradeLevel;
            scrollSellList.transform.GetChild(upgradeCode).transform.Find("TextPerformance").GetComponent<Text>().text = upgradePerformance + "\n\n +" + gameManager.weaponList[upgradeCode]._ad + "데미지";

            if (GameManager.instance.isSound == true)
                AudioManager.instance.sourceUpgrade.Play();
        }
        // Closes the panel on both success and failure.
        CloseUpgrade();
    }

    /// <summary>
    /// 강화 화면 닫기
    /// </summary>
    public void CloseUpgrade()
    {
        panelUpgrade.SetActive(false);
    }
}
