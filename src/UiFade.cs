/*
 * Fades a GUIText or GUITexture colour between StartingColor and TargetColor over TravelDuration,
 * with an optional delay first. Start records the target, which by default is the element's own
 * colour, snaps to StartingColor and may begin a fade-in. When idle, FadeIn and FadeOut start
 * shwubbleColor directly. During a fade they only record the last requested direction, and a
 * single queueLastOrder coroutine runs that direction once the current fade ends. FadeEqualActive
 * ties the element's enabled state to the direction, and the Destroy flags remove the component or
 * the whole object after a fade.
 */
using UnityEngine;
using System.Collections;

public class UiFade : MonoBehaviour 
{
	public bool OffsetOnce;
	public bool DestroyOnTarget;
	public bool DestroyCompletely;
	public bool FadeEqualActive;
	
	public Color StartingColor = Color.clear;
	public bool UseAcutalColorAsTarget = true;
	public Color TargetColor = Color.grey;
	public float StartingOffset;
	public float TravelDuration = 1f;
	public bool AutomaticStart = true;
	
	private bool useOffset;
	private bool isText;
	private bool colorIsShwubbling;
	private bool queueOrderDir;
	private bool queued;
	
	private void Start()
	{
		isText = GetComponent<GUIText>() != null;
		// With neither element the component removes itself, and the return stops the rest of
		// Start from running.
		if(GetComponent<GUIText>() == null && GetComponent<GUITexture>() == null)
			{ Destroy(this); return; }
		// The lower bound keeps the division in shwubbleColor from dividing by zero.
		TravelDuration = Mathf.Clamp(TravelDuration,0.001f,10f);
		useOffset = StartingOffset > 0;
		if(UseAcutalColorAsTarget)
			TargetColor = !isText ? GetComponent<GUITexture>().color : GetComponent<GUIText>().color;
		if(isText)
			GetComponent<GUIText>().color = StartingColor;
		else
			GetComponent<GUITexture>().color = StartingColor;
		if(DestroyOnTarget || AutomaticStart || DestroyCompletely)
			StartCoroutine(shwubbleColor(StartingColor,TargetColor,true));
	}
	
	public void HideImmediate()
	{
		if(isText)
			GetComponent<GUIText>().color = StartingColor;
		else
			GetComponent<GUITexture>().color = StartingColor;
	}
	
	public void FadeIn()
	{
		if(!colorIsShwubbling)
			StartCoroutine(shwubbleColor(StartingColor,TargetColor,true));
		else
		{
			// Repeated calls during a fade overwrite the direction, so only the last one runs.
			queueOrderDir = true;
			if(!queued)
				StartCoroutine(queueLastOrder());
		}
	}
	
	public void FadeOut()
	{
		if(!colorIsShwubbling)
			StartCoroutine(shwubbleColor(TargetColor,StartingColor,false));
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
		while(colorIsShwubbling) yield return new WaitForEndOfFrame();
		if(queueOrderDir)
			StartCoroutine(shwubbleColor(StartingColor,TargetColor,true));
		else
			StartCoroutine(shwubbleColor(TargetColor,StartingColor,false));
		queued = false;
	}

	private IEnumerator shwubbleColor(Color from, Color to, bool state)
	{
		colorIsShwubbling = true;
		if(useOffset) yield return new WaitForSeconds(StartingOffset);
		if(isText)
		{
			// On a fade-in the element is enabled before its colour moves so the fade is seen; on
			// a fade-out it is disabled only after it reaches StartingColor.
			if(FadeEqualActive && state)
				GetComponent<GUIText>().enabled = state;
		}
		else
		{
			if(FadeEqualActive && state)
				GetComponent<GUITexture>().enabled = state;
		}
		float _timeStamp = Time.time;
		float _lerp = 0;
		while(_lerp < 1)
		{
			// With TravelDuration 2 and 0.5 s elapsed this gives 0.25; the loop ends at 1 or more,
			// and the colour is then set exactly to the end value.
			_lerp = (Time.time - _timeStamp) / TravelDuration;
			if(isText)
				GetComponent<GUIText>().color = Color.Lerp(from,to,_lerp);
			else
				GetComponent<GUITexture>().color = Color.Lerp(from,to,_lerp);
			yield return new WaitForEndOfFrame();
		}
		if(isText)
		{
			GetComponent<GUIText>().color = to;
			if(FadeEqualActive)
				GetComponent<GUIText>().enabled = state;
		}
		else
		{
			GetComponent<GUITexture>().color = to;
			if(FadeEqualActive)
				GetComponent<GUITexture>().enabled = state;
		}
		if(useOffset)
			if(OffsetOnce)
				useOffset = false;
		colorIsShwubbling = false;
		if(DestroyCompletely)
			Destroy(gameObject);
		if(DestroyOnTarget)
			Destroy(this);
	}
}
