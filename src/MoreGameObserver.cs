/*
 * Hands its inspector-assigned buttons to MoreGameLoader.Instance at Start so the loader can show
 * them once a list loads, and removes them on destroy. With no loader at Start, nothing is
 * registered.
 */
using UnityEngine;

public class MoreGameObserver : MonoBehaviour
{

    public GameObject[] moreButtons;

    // Use this for initialization
    void Start()
    {
        if(MoreGameLoader.Instance != null)
        {
            foreach(var b in moreButtons)
            {
                MoreGameLoader.Instance.RegisterLisenter (b);
            }
        }

    }

    void OnDestroy()
    {
        if(MoreGameLoader.Instance != null)
        {
            foreach(var b in moreButtons)
            {
                MoreGameLoader.Instance.UnRegisterLisenter(b);
            }
        }
    }
}
