using UnityEngine;
using System.Linq;


public class ImmersiveMode : MonoBehaviour
{
	public bool DoNotDestroy = true;

	/// <summary>
	/// Awake runs before OnEnable, so AppManager.Prepare comes before the first SetImmersiveMode as
	/// required.
	/// </summary>
	void Awake()
	{
		var mode = Object.FindObjectsOfType<ImmersiveMode>();
		// A duplicate destroys its own GameObject and leaves the first instance in charge; one
		// that already stood down is not counted.
		if( mode.Any( o => o != this && o.enabled ) )
			{ this.enabled = false; Destroy( this.gameObject ); }
		else
		{
			AppManager.Prepare();
			if( this.DoNotDestroy )
				DontDestroyOnLoad( this.gameObject );
		}
	}

	void OnEnable()
	{
		AppManager.SetImmersiveMode( true );
	}

	void OnDisable()
	{
		AppManager.SetImmersiveMode( false );
	}

	/// <summary>
	/// Only resuming re-applies immersive mode; pausing leaves it alone.
	/// </summary>
	void OnApplicationPause( bool pauseState )
	{
		if( !pauseState )
			AppManager.SetImmersiveMode( true );
	}
		
}
