/*
 * A trigger volume whose isLocked flag is set when a collider on the "chassie" layer enters and
 * cleared when one leaves.
 */
using UnityEngine;

[RequireComponent (typeof(BoxCollider))]
public class NearPointLockZone : MonoBehaviour
{
    [HideInInspector]
    public bool isLocked = false;

    void OnTriggerEnter(Collider other)
    {
        // There is no count of colliders inside, so the first chassis to exit clears the flag even
        // if another is still inside.
        if (other.GetComponent<Collider>().gameObject.layer == LayerMask.NameToLayer("chassie"))
        {            
            isLocked = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<Collider>().gameObject.layer == LayerMask.NameToLayer("chassie"))
        {            
            isLocked = false;
        }        
    }
}
