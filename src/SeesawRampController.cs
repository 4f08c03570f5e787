/*
 * Rocks the object about its local x axis, without end, between StartAngle and EndAngle, after
 * snapping it to BeginningAngle and waiting an optional start delay. The loop is a chain of
 * coroutines: each starts the next and then ends, so only one move or wait is active at a time.
 * The cycle runs travel to end, wait, travel to start, wait, and repeats.
 */
using UnityEngine;
using System.Collections;

public class SeesawRampController : MonoBehaviour {
	
	private Transform Element;

	public float BeginningAngle, StartOffsetTime, WaitAtStartTime, TravelStartToEndTime, WaitAtEndTime, TravelEndToStartTime;
	public float EndAngle = 10, StartAngle = -10;
	
	void Start() {		
		Element = transform;
		
		Element.localRotation = Quaternion.Euler(new Vector3(BeginningAngle, 0, 0));
		
		StartCoroutine( Delay() );
	}
	
	public IEnumerator Delay() {
		if (StartOffsetTime > 0) {
			yield return new WaitForSeconds(StartOffsetTime);
		}
		
		StartCoroutine(
			TravelToEnd(Element, EndAngle, TravelStartToEndTime)
		);
	}
	
	public IEnumerator TravelToEnd(Transform transform, float angle, float timeToMove) {
		Vector3 _currentAngle = transform.localRotation.eulerAngles;
		Vector3 _targetAngle = new Vector3(angle,0,0);

		float _t = 0.0f;
		while(_t < 1.0f)
		{
			// _t advances by the frame's share of timeToMove, so a 2-second move at 60 fps takes
			// about 120 frames. Quaternion.Lerp clamps _t past 1, and the line after the loop
			// snaps to the exact angle. The first trip starts from BeginningAngle, not StartAngle.
			_t += Time.deltaTime / timeToMove;
			transform.localRotation = Quaternion.Lerp(Quaternion.Euler(_currentAngle), Quaternion.Euler(_targetAngle), _t);

			yield return new WaitForEndOfFrame();
		}
		transform.localRotation = Quaternion.Euler(new Vector3(angle,0,0));

		StartCoroutine(
			WaitAtEndPosition()
		);
	}
		
	public IEnumerator WaitAtEndPosition() {
		yield return new WaitForSeconds( WaitAtEndTime );
		
		StartCoroutine(
			TravelToStart(Element, StartAngle, TravelEndToStartTime)
		);
	}
	
	/// <summary>
	/// Uses the same interpolation as TravelToEnd but continues the cycle with WaitAtStartPosition.
	/// </summary>
	public IEnumerator TravelToStart(Transform transform, float angle, float timeToMove) {
		Vector3 _currentAngle = transform.localRotation.eulerAngles;
		Vector3 _targetAngle = new Vector3(angle,0,0);

		float _t = 0.0f;
		while(_t < 1.0f)
		{
			_t += Time.deltaTime / timeToMove;
			transform.localRotation = Quaternion.Lerp(Quaternion.Euler(_currentAngle), Quaternion.Euler(_targetAngle), _t);

			yield return new WaitForEndOfFrame();
		}
		transform.localRotation = Quaternion.Euler(new Vector3(angle,0,0));

		StartCoroutine(
			WaitAtStartPosition()
		);
	}
	
	public IEnumerator WaitAtStartPosition() {
		yield return new WaitForSeconds( WaitAtStartTime );
		
		StartCoroutine(
			TravelToEnd(Element, EndAngle, TravelStartToEndTime)
		);
	}
}
