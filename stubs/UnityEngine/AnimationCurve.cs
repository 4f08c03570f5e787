// Stand-in for the Unity engine: Keyframe and AnimationCurve (flat tangents: smooth steps between the keys).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Only time and value are kept here; Unity's Keyframe also carries in and out tangents and
	/// weights, which this curve always treats as flat.
	/// </summary>
	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		private Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			m_Keys = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
			Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
		}

		public float Evaluate(float time)
		{
			int n = m_Keys.Length;
			if (n == 0)
			{
				return 0f;
			}
			if (n == 1 || time <= m_Keys[0].time)
			{
				return m_Keys[0].value;
			}
			if (time >= m_Keys[n - 1].time)
			{
				return m_Keys[n - 1].value;
			}
			int i = 0;
			while (i < n - 2 && time >= m_Keys[i + 1].time)
			{
				i++;
			}
			Keyframe k0 = m_Keys[i];
			Keyframe k1 = m_Keys[i + 1];
			float dt = k1.time - k0.time;
			if (dt <= 0f)
			{
				return k1.value;
			}
			// Hermite with both tangents flat.
			float s = (time - k0.time) / dt;
			float h01 = s * s * (3f - 2f * s);
			return k0.value + (k1.value - k0.value) * h01;
		}
	}
}
