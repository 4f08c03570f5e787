/*
 * Start picks a low or high quality material and texture (Quality ≤ 1 counts as low), assigns them
 * to every listed renderer, and parks the car with full brake and a small random steer. In low
 * quality, makeStatic waits two seconds, moves the BecomeStatic objects up to this object's parent
 * with unit scale, and destroys this object.
 */
using UnityEngine;
using System.Collections;

public class NpcController : MonoBehaviour
{
    public MeshRenderer[] ApplyMats;
    public GameObject[] BecomeStatic;

    private NpcCarController carControl;

    void Start()
    {
        bool isLowQuality = (GlobalInit.Setting.Quality <= 1) ? true : false;

        Material mat = (Material)Resources.Load("Materials/" + ((isLowQuality == true) ? "npc_lo" : "npc_hi"));
        // The texture is set on the loaded asset itself, so every renderer sharing that material
        // shows it.
        mat.mainTexture = (Texture2D)Resources.Load("Textures/" + ((isLowQuality == true) ? "npc_lo" : "npc_hi"));
        foreach (MeshRenderer gm in ApplyMats)
        {
            gm.sharedMaterial = mat;
        }

        carControl = GetComponent<NpcCarController>();
        carControl.npcSteer = Random.Range(-0.3f, 0.3f);
        carControl.npcGas = 0f;
        carControl.npcBrake = 1f;

        if (isLowQuality)
        {
            StartCoroutine("makeStatic");
        }
    }

    IEnumerator makeStatic()
    {
        print(transform.name + " become static.");
        yield return new WaitForSeconds(2f);
        foreach (GameObject go in BecomeStatic)
        {
            // Reparenting first keeps these objects alive when Destroy removes this object and its
            // remaining children.
            go.transform.parent = transform.parent;
        }

        foreach (GameObject go in BecomeStatic)
        {
            go.transform.localScale = Vector3.one;
        }

        Destroy(gameObject);
    }
}
