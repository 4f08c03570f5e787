// Stand-in for the Unity engine: legacy Animation with its clips and states; nothing moves, the playing time is kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; private set; }

		public static AnimationClip Create(string name, float length) { return new AnimationClip { name = name, length = length }; }
	}

	// Serializable so that Instantiate gives each copy its own states.
	[Serializable]
	public class AnimationState
	{
		internal string name;
		internal float time;

		public AnimationClip clip { get; internal set; }
		public float speed { get; set; } = 1f;
	}

	public class Animation : Behaviour, IEngineTick
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		AnimationState playing;

		public AnimationClip clip { get; set; }

		public bool isPlaying { get { return playing != null && playing.clip != null && playing.time < playing.clip.length; } }

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip });
		}

		public bool Play()
		{
			if (clip == null)
				return false;
			if (states.Find(s => s.clip == clip) == null)
				AddClip(clip, clip.name);
			return Begin(states.Find(s => s.clip == clip));
		}

		/// <summary>
		/// A name with no state gives false silently here; Unity also logs a warning that the
		/// animation state could not be found.
		/// </summary>
		public bool Play(string animation) { return Begin(this[animation]); }

		bool Begin(AnimationState state)
		{
			if (state == null)
				return false;
			playing = state;
			state.time = 0f;
			return true;
		}

		void IEngineTick.Tick(float deltaTime)
		{
			if (playing != null)
				playing.time += deltaTime * playing.speed;
		}
	}
}
