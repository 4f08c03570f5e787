/*
 * Drives a glow billboard by turning it to match the observer camera's rotation and writing its
 * intensity into the material's _TintColor. It can also dim or hide the glow when its yaw deviates
 * too far from a reference direction, and can scale it with distance. Awake creates that reference
 * transform, and a coroutine waits for Camera.current, since Update does nothing until observer is
 * set. Each frame Update moves Intensity.current according to changeType, lets Disabling override
 * it, then applies the intensity and the zoom. Intensity is the state these steps share.
 */
using System;
using UnityEngine;
using System.Collections;

public class wsCarGlow : MonoBehaviour
{
	public enum HandlingType :int{Shared,Instance}
	/// <summary>
	/// Instance edits the renderer's own material copy; Shared edits sharedMaterial, which affects
	/// every renderer using that material.
	/// </summary>
	public HandlingType handleAs;

	[Serializable]
	public class IntensityParam
	{
		public enum Type : int{Instant,Fade}
		public Type changeType;
		public float initial=1f;
		public float current;
		public float wanted;
		/// <summary>
		/// The fade target used while autoActiveState is true.
		/// </summary>
		public float overrideAd;
		public float changeSpeed=2f;
	}
	public IntensityParam Intensity;

	[Serializable]
	public class AutoDisablingParam
	{
		public enum Type : int{Never,Instant,Fade,Delta}
		public Type DisableType;
		public float deviationAnge=60f;
		public float lookAtRange=200f;
		[HideInInspector]
		public bool autoActiveState=true;
	}
	public AutoDisablingParam AutoDisabling;

	[Serializable]
	public class Zooming
	{
		public bool enable;
		public bool lowerIntensity;
		public float minZoom=0.3f;
		public float maxZoom=2f;
		public float minDist=1f;
		public float maxDist=6f;
	}
	public Zooming Zoom;

	[HideInInspector]
	public Color color=Color.white;
	
	GameObject flare;
	Material material;
	Vector2 origScalar;
	public Transform observer;
	public Transform refPoint;

	float observerDist;
	float observerDistClamped;
	float staticZoomFac;
	bool lookingForCam;
	RaycastHit detector;

	void Awake()
	{
		string suffix = (UnityEngine.Random.Range(0,10000)+UnityEngine.Random.Range(0,10000)).ToString();
		GameObject g = new GameObject("refPoint"+suffix);
		refPoint = g.transform;
		// Placed at this object's position, facing the opposite way, and then reparented while
		// keeping its world pose. This way the rotation set by Align never moves the reference.
		refPoint.transform.parent = transform;
		refPoint.localPosition = Vector3.zero;
		refPoint.localRotation = Quaternion.Euler(new Vector3(0,180,0));
		refPoint.localScale = Vector3.one;
		refPoint.transform.parent = transform.parent;
		StartCoroutine(waitForCam());
	}
	void Start ()
	{
		flare = gameObject;
		material = handleAs==HandlingType.Instance ? flare.GetComponent<Renderer>().material : flare.GetComponent<Renderer>().sharedMaterial;
		material.SetColor("_TintColor",color);
		origScalar = new Vector2(flare.transform.localScale.x,flare.transform.localScale.y);
		// With auto-disabling on, the glow starts at zero and is brought up by Update; otherwise
		// the initial intensity is applied once here.
		if(AutoDisabling.DisableType!=AutoDisablingParam.Type.Never)
		{
			Intensity.wanted=0f;
			Intensity.current=Intensity.wanted;
		}
		else
		{
			Intensity.wanted = Intensity.initial;
			Intensity.current = Intensity.wanted;
			ApplyIntensity();
		}
	}

	IEnumerator waitForCam()
	{
		// Camera.current can be null outside rendering, so the loop polls at end of frame.
		while(Camera.current==null)
		{
			yield return new WaitForEndOfFrame();
		}
		observer = Camera.current.transform;
		lookingForCam=false;
	}

	void Update ()
	{
		if(observer!=null)
		{
			if(AutoDisabling.DisableType!=AutoDisablingParam.Type.Never)
			{
				switch(Intensity.changeType)
				{
				case IntensityParam.Type.Instant:
					Intensity.current = Intensity.wanted;
					break;
					
				case IntensityParam.Type.Fade:
					fadeIntensity();
					break;
					
				default:
					Intensity.changeType = IntensityParam.Type.Instant;
					break;
				}
				Disabling ();
				ApplyIntensity();
				if(Zoom.enable)
				{
					zoomCalcuation ();
				}
			}
			Align ();
			// The renderer is hidden whenever the intensity reaches zero.
			flare.GetComponent<Renderer>().enabled = Intensity.current>0f ? true : false;
		}
		else 
		{
			if(!lookingForCam)
			{
				StartCoroutine(waitForCam());
				lookingForCam=true;
			}
		}
	}

	void Align ()
	{
		flare.transform.rotation = Quaternion.Euler(observer.eulerAngles.x, observer.eulerAngles.y, observer.eulerAngles.z);
	}

	void ApplyIntensity ()
	{
		// Alpha is always 0; for example, white at intensity 0.5 becomes (0.5, 0.5, 0.5, 0).
		Color col = new Color(color.r * Intensity.current, color.g * Intensity.current, color.b * Intensity.current, 0);
		material.SetColor("_TintColor",col);
	}

	void fadeIntensity ()
	{
		bool update=false;
		if(!AutoDisabling.autoActiveState)
		{
			// Compares values rounded to two decimals, against wanted when the glow is in view or
			// overrideAd when it is out of range.
			update = (Mathf.Round(Intensity.current*100f)/100f) != (Mathf.Round(Intensity.wanted*100f)/100f);
		}
		else
		{
			update = (Mathf.Round(Intensity.current*100f)/100f) != (Mathf.Round(Intensity.overrideAd*100f)/100f);
		}
		if (update)
		{
			if(!AutoDisabling.autoActiveState)
			{
				// The lerp closes a fraction deltaTime*changeSpeed of the gap each frame, about
				// 3.3% at 60 fps with speed 2; the snaps below 0.005 and above 0.995 end the
				// approach.
				Intensity.current = Mathf.Lerp (Intensity.current, Intensity.wanted, Time.deltaTime * Intensity.changeSpeed);
			}
			else
			{
				Intensity.current = Mathf.Lerp (Intensity.current, Intensity.overrideAd, Time.deltaTime * Intensity.changeSpeed);
			}
			if(Intensity.current<.005f)
			{
				Intensity.current=0f;
			}
			if(Intensity.current>.995f)
			{
				Intensity.current=1f;
			}
		}
	}

	void Disabling ()
	{
		// This gives the absolute yaw gap from 0 to 180; for example, ref 10 and flare 350 give
		// DeltaAngle -20, which becomes 20.
		float deviationAngle = Mathf.DeltaAngle(refPoint.transform.rotation.eulerAngles.y,flare.transform.rotation.eulerAngles.y);
		if(Mathf.Sign(deviationAngle)==-1)
		{
			deviationAngle *= -1;
		}
		if(deviationAngle<AutoDisabling.deviationAnge)
		{
			AutoDisabling.autoActiveState = false;
			if(AutoDisabling.DisableType==AutoDisablingParam.Type.Delta)
			{
				// Delta mode dims linearly: a deviation of 15 against a limit of 60 gives 0.75,
				// and anything at or past the limit clamps to 0.
				Intensity.current = Mathf.Clamp01(1-(deviationAngle/AutoDisabling.deviationAnge));
			}
		}
		else
		{
			AutoDisabling.autoActiveState = true;
			switch(AutoDisabling.DisableType)
			{
			case AutoDisablingParam.Type.Instant:
				// Instant zeroes current directly, while Fade only sets the target that
				// fadeIntensity approaches.
				Intensity.overrideAd = 0f;
				Intensity.current = Intensity.overrideAd;
				break;
				
			case AutoDisablingParam.Type.Fade:
				Intensity.overrideAd = 0f;
				break;
				
			case AutoDisablingParam.Type.Delta:
				Intensity.current = Mathf.Clamp01(1-(deviationAngle/AutoDisabling.deviationAnge));
				break;
			}
		}
	}

	void zoomCalcuation()
	{
		observerDist = Vector3.Distance(flare.transform.position, observer.position);
		// Example with the defaults (distance 1 to 6, zoom 0.3 to 2): a distance of 3.5 gives 0.3
		// + 2.5 * 1.7 / 5 = 1.15.
		observerDistClamped = Mathf.Clamp(observerDist, Zoom.minDist, Zoom.maxDist);
		staticZoomFac = getZoomFactor();
		flare.transform.localScale = new Vector3(origScalar.x * staticZoomFac, origScalar.y * staticZoomFac, 1);
		if (Zoom.lowerIntensity)
		{
			// Example: a clamped distance of 3 with maxDist 6 gives 0.5, and the result never
			// drops below 0.3.
			Intensity.initial = Mathf.Clamp(1-Mathf.Clamp01(observerDistClamped / Zoom.maxDist), 0.3f, 1);
		}
	}

	float getZoomFactor()
	{
		return Zoom.minZoom + (observerDistClamped - Zoom.minDist) * (Zoom.maxZoom - Zoom.minZoom) / (Zoom.maxDist - Zoom.minDist);
	}
}
