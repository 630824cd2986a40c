/*
 * Serializable stat record for one monster kind, with its animation frames.
 */
using UnityEngine;

[System.Serializable]
public class Monster
{
    public Sprite[] sprite;
    public int id;
    public int hp;
    public int speed;
    public int exp;
    public int gold;
    public bool isBoss;
}
