using UnityEngine;

[ExecuteInEditMode]
public class ShowAllCollider : MonoBehaviour {
	public bool showBoxCollider;
	public Color BoxColliderColor;

	BoxCollider[] allBoxCollider;
	void Start () {
		// Colliders are collected once, so colliders created later are never drawn.
		allBoxCollider = FindObjectsOfType(typeof(BoxCollider)) as BoxCollider[];
	}
	
	void OnDrawGizmos () {
		if(showBoxCollider) {
			Gizmos.color = BoxColliderColor;
			foreach(BoxCollider bCol in allBoxCollider) {
				// A centre offset only in y is added to the transform position; any other is placed
				// by the transform.
				if(bCol.center.x == 0 && bCol.center.z == 0)
					Gizmos.DrawCube(bCol.transform.position + Vector3.up * bCol.center.y, bCol.size);
				else
					Gizmos.DrawCube(bCol.transform.TransformPoint(bCol.center), bCol.size);
			}
		}
	}
}
