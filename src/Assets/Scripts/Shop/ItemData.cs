/*
 * Serializable record of one shop item; _type starts at -1, while other fields take defaults.
 */
using System;
[Serializable]
public class ItemData
{
    public int _id;                
    public string _name;
    public string _performance;
    public int _price;
    public int _count;
    public int _goldBuff;        
    public int _expBuff;            
    public int _amount;            
    public bool _isDiamond; 
    public int _type = -1;      
}
