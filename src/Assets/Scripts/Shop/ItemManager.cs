using UnityEngine;

/// <summary>
/// Holds the equipped weapon and accessory ids as int arrays.
/// </summary>
public class ItemManager : MonoBehaviour
{
    //착용중인 무기
    int[] weapon;    
    //착용중인 악세사리
    int[] item;                

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {        
    }
    
    void AddWeapon()
    {

    }
}
