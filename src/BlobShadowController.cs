using UnityEngine;

public class BlobShadowController : MonoBehaviour
{
    Transform mTranform;

    // Use this for initialization
    void Start()
    {
        mTranform = this.transform;
    }

    // Update is called once per frame
    void Update()
    {
        mTranform.position = mTranform.parent.position + Vector3.up * 8.246965f;
        // Points straight down and turns with the parent by taking its forward as up.
        mTranform.rotation = Quaternion.LookRotation(-Vector3.up, mTranform.parent.forward);
    }
}
