/*
 * Serializable record of one weapon: display text, shop price and ownership, upgrade state, and
 * attack values, which ShopManager reads and changes.
 */
using UnityEngine;

[System.Serializable]
public class WeaponAbility
{
    public string _name;
    public string _performance;
    public int _id;
    public int _ad;
    public int _price;
    public int _upgradeLevel;
    public int _upgradePrice;
    public float _speed;
    public float _delay;
    public bool _isGun;
    public bool _isHave;
    public bool _isEquip;
    public float _angle = 3f;
}
