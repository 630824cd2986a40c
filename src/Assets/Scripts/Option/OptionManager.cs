using UnityEngine;
using UnityEngine.UI;

public class OptionManager : MonoBehaviour
{
    /// <summary>
    /// BGM and sound toggles assigned in the inspector. This class attaches no behaviour to them.
    /// </summary>
    [SerializeField]
    private Toggle bgm;
    [SerializeField]
    private Toggle sound;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
