/*
 * Slides the object along one world axis between StartPosition and TargetPosition over
 * TravelDuration, with an optional delay before each slide. Start works out both ends, snaps the
 * object to StartPosition and may slide it in. When idle, shwubbleIn and shwubbleOut start from
 * the current position. During a slide they keep only the last requested direction for one
 * queueLastOrder run, which starts from the stored end rather than the current position. FinalPos
 * becomes true only after a slide in has finished.
 */
using UnityEngine;
using System.Collections;

public class UiShwubble : MonoBehaviour 
{
	public enum ShwubbleAxis {Horizontal,Vertical}
	public ShwubbleAxis AlongAxis;
	public bool OffsetOnce;
	public bool AnimateLocal;
	public bool DestroyOnTarget;
	[HideInInspector]
	public bool FinalPos;
	
	public float StartPosition = 0.1f;
	public bool ActualPositionIsTarget = true;
	public float TargetPosition = 0.5f;
	public float StartingOffset;
	public float TravelDuration = 1f;
	public bool AutomaticStart = true;
	
	private bool useOffset;
	private bool isShwubbling;
	private bool queueOrderDir;
	private bool queued;
	private Transform my;
	
	private void Start()
	{
		my = transform;
		TravelDuration = Mathf.Clamp(TravelDuration,0.001f,10);
		useOffset = StartingOffset > 0;
		if(ActualPositionIsTarget)
			TargetPosition = AlongAxis == ShwubbleAxis.Vertical ? my.position.y : my.position.x;
		if(AnimateLocal)
		{
			// With AnimateLocal both ends are shifted by the parent's position on that axis, or by
			// 0 with no parent; a target taken from the actual position is already in place.
			float DistBuffer = AlongAxis == ShwubbleAxis.Vertical ? transform.parent ? transform.parent.position.y : 0 : transform.parent ? transform.parent.position.x : 0;
			StartPosition += DistBuffer;
			if(!ActualPositionIsTarget)
				TargetPosition += DistBuffer;
		}
		if(AlongAxis == ShwubbleAxis.Horizontal)
			transform.position = new Vector3(StartPosition,my.position.y,my.position.z);
		else
			transform.position = new Vector3(my.position.x,StartPosition,my.position.z);
		if(DestroyOnTarget || AutomaticStart)
			StartCoroutine(shwubble(StartPosition,TargetPosition,true));
	}
	
	public void shwubbleIn()
	{
		FinalPos = false;
		if(!isShwubbling)
		{
			// Starting from the current coordinate means a call made while already at that end
			// just holds the position for the full duration.
			float PosGen = AlongAxis == ShwubbleAxis.Vertical ? transform.position.y : transform.position.x;
			StartCoroutine(shwubble(PosGen,TargetPosition,true));
		}
		else
		{
			queueOrderDir = true;
			if(!queued)
				StartCoroutine(queueLastOrder());
		}
	}
	
	public void shwubbleOut()
	{
		FinalPos = false;
		if(!isShwubbling)
		{
			float PosGen = AlongAxis == ShwubbleAxis.Vertical ? transform.position.y : transform.position.x;
			StartCoroutine(shwubble(PosGen,StartPosition,false));
		}
		else
		{
			queueOrderDir = false;
			if(!queued)
				StartCoroutine(queueLastOrder());
		}
	}
	
	private IEnumerator queueLastOrder()
	{
		queued = true;
		while(isShwubbling) yield return new WaitForEndOfFrame();
		if(queueOrderDir)
			StartCoroutine(shwubble(StartPosition,TargetPosition,true));
		else
			StartCoroutine(shwubble(TargetPosition,StartPosition,false));
		queued = false;
	}
	
	private IEnumerator shwubble(float from, float to ,bool toFinalPos)
	{
		isShwubbling = true;
		if(useOffset) yield return new WaitForSeconds(StartingOffset);
		float _timeStamp = Time.time;
		float _lerp = 0;
		while(_lerp < 1)
		{
			// With TravelDuration 0.5 and 0.2 s elapsed this gives 0.4, 40% of the way; Mathf.Lerp
			// clamps any overshoot, and the position is then set exactly to the end value.
			_lerp = (Time.time - _timeStamp) / TravelDuration;
			if(AlongAxis == ShwubbleAxis.Horizontal)
				my.transform.position = new Vector3(Mathf.Lerp(from,to,_lerp),my.position.y,my.position.z);
			else
				my.transform.position = new Vector3(my.position.x,Mathf.Lerp(from,to,_lerp),my.position.z);
			yield return new WaitForEndOfFrame();
		}
		if(AlongAxis == ShwubbleAxis.Horizontal)
			my.transform.position = new Vector3(to,my.position.y,my.position.z);
		else
			my.transform.position = new Vector3(my.position.x,to,my.position.z);
		if(useOffset)
			if(OffsetOnce)
				useOffset = false;
		FinalPos = toFinalPos;
		isShwubbling = false;
		// Only a finished slide in removes the object; slides out leave it in place.
		if(DestroyOnTarget && toFinalPos)
			Destroy(gameObject);
	}
}
