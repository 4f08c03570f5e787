using UnityEngine;
using System.Collections;

/// <summary>
/// Moves this object up by Height and back forever: optional start delay, travel up, wait, travel
/// down, wait, repeat.
/// </summary>
public class LiftRampController : MonoBehaviour {

	Transform Element;
	Vector3 EndVector = new Vector3(4, 0, 0);
	Vector3 StartVector = new Vector3(-4, 0, 0);
	public float Height;
	public float StartOffsetTime;
	public float WaitAtStartTime;
	public float TravelStartToEndTime;

	public float WaitAtEndTime;
	public float TravelEndToStartTime;

	void Start() {
		Element = transform;
		StartVector = transform.position;
		// Both ends are taken from the world position at Start, so Height 3 from y=2 gives a top
		// of y=5.
		EndVector = transform.position + Vector3.up * Height;
		StartCoroutine(Delay());
	}

	public IEnumerator Delay() {
		if (StartOffsetTime > 0) {
			yield return new WaitForSeconds(StartOffsetTime);
		}
		StartCoroutine(TravelToEnd(Element, EndVector, TravelStartToEndTime));
	}

	public IEnumerator TravelToEnd(Transform transform, Vector3 position, float timeToMove) {
		Vector3 currentPos = transform.position;
		float t = 0f;
		while (t < 1f) {
			// t counts from 0 to 1 over timeToMove seconds; a zero time makes the step infinite
			// and finishes in one frame.
			t += Time.deltaTime / timeToMove;
			transform.position = Vector3.Lerp(currentPos, position, t);
			yield return new WaitForEndOfFrame();
		}
		// Each phase starts the next as a new coroutine, which keeps the cycle running until the
		// object is disabled.
		StartCoroutine(WaitAtEndPosition());// Ok, this makes the object travel from point A to point B over the period of the timeToMove specified
	}
	// Change an object's position over time towards the designated end (position)

	public IEnumerator WaitAtEndPosition() {
		yield return new WaitForSeconds(WaitAtEndTime); 
		StartCoroutine(TravelToStart(Element, StartVector, TravelEndToStartTime));
	}

	public IEnumerator TravelToStart(Transform transform, Vector3 position, float timeToMove) {
		// Travel starts from wherever the object is now, so a phase that overshoots still ends
		// exactly on the target.
		Vector3 currentPos = transform.position;
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime / timeToMove;
			transform.position = Vector3.Lerp(currentPos, position, t);
			yield return new WaitForEndOfFrame();
		}
		StartCoroutine(WaitAtStartPosition());
	}

	public IEnumerator WaitAtStartPosition() {
		yield return new WaitForSeconds(WaitAtStartTime); 
		StartCoroutine(TravelToEnd(Element, EndVector, TravelStartToEndTime));
	}
	// Change an object's position over time towards the designated end (position), with a wait.
}
