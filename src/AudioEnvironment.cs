/*
 * Plays a named clip from its list through this object's required AudioSource.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioEnvironment : MonoBehaviour
{
	public AudioClip[] clips = new AudioClip[0];

	/// <summary>
	/// The first clip with a matching name replaces the source's clip and plays. With no match, a
	/// warning is logged.
	/// </summary>
	public void playIndirect (string clipName)
	{
		foreach (AudioClip clip in clips)
		{
			if (clip != null && clip.name == clipName)
			{
				AudioSource source = GetComponent<AudioSource>();
				source.clip = clip;
				source.Play();
				return;
			}
		}
		Debug.LogWarning("AudioEnvironment: no clip named " + clipName);
	}
}
