using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 장착 패널 제어
/// </summary>

public class EquipManager : MonoBehaviour
{
    [SerializeField] UIManager uiManager;
    [SerializeField] GameObject[] buttonSlot = new GameObject[3];   // 장착 슬롯 버튼

    // 장착할 무기 ID
    int equipCode = -1;

    /// <summary>
    /// 장착할 무기 설정
    /// </summary>
    /// <param name="code"> 무기 ID </param>
    public void SetEquipWeapon(int code)
    {
        equipCode = code;
    }

    /// <summary>
    /// 슬롯마다 장착한 무기 보여주기
    /// </summary>
    public void RefreshEquip()
    {
        for (int i = 0; i < buttonSlot.Length; ++i)
        {
            if (GameManager.instance.GetEquipWeapon(i) == -1)
                buttonSlot[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/Icons/none");
            else
                buttonSlot[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/Icons/weapon" + GameManager.instance.GetEquipWeapon(i));
        }
    }

    /// <summary>
    /// 슬롯에 무기 장착
    /// </summary>
    /// <param name="index"> 슬롯 인덱스 </param>
    public void EquipWeapon(int index)
    {
        uiManager.WeaponEquip(index, equipCode);
        RefreshEquip();
    }
}
