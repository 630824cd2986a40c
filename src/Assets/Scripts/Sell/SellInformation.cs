/*
 * Holds the shown and sale details of one item, namely icon, name, performance text, code and
 * price. Each detail sits behind a get/set property that stores the value as given, without
 * checks.
 */
using UnityEngine;
using UnityEngine.UI;

public class SellInformation : MonoBehaviour
{
    Image _icon;
    string _name;
    string _performance;
    int _code;
    int _price;
    int _type;

    public string Name
    {
        get
        {
            return _name;
        }
        set
        {
            _name = value;
        }
    }

    public string Performance
    {
        get
        {
            return _performance;
        }
        set
        {
            _performance = value;
        }
    }

    public int Code
    {
        get
        {
            return _code;
        }
        set
        {
            _code = value;
        }
    }

    public int Price
    {
        get
        {
            return _price;
        }
        set
        {
            _price = value;
        }
    }

    /// <summary>
    /// Holds a reference to an Image component, so setting it changes which Image is held, not the
    /// sprite shown.
    /// </summary>
    public Image Icon
    {
        get
        {
            return _icon;
        }
        set
        {
            _icon = value;
        }
    }
}
