// Stand-in for the Unity engine: Keyframe and AnimationCurve (Hermite-interpolated curve).
using System;

namespace UnityEngine
{
	public struct Keyframe
	{
		private float m_Time;
		private float m_Value;
		private float m_InTangent;
		private float m_OutTangent;

		public Keyframe(float time, float value)
		{
			m_Time = time;
			m_Value = value;
			m_InTangent = 0f;
			m_OutTangent = 0f;
		}

		public float time { get { return m_Time; } set { m_Time = value; } }
		public float value { get { return m_Value; } set { m_Value = value; } }
		public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
		public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
	}

	[Serializable]
	public class AnimationCurve
	{
		private Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			SetKeys(keys);
		}

		private void SetKeys(Keyframe[] keys)
		{
			if (keys == null)
			{
				m_Keys = new Keyframe[0];
				return;
			}
			Keyframe[] copy = (Keyframe[])keys.Clone();
			Array.Sort(copy, (a, b) => a.time.CompareTo(b.time));
			m_Keys = copy;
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
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
			{
				return k0.value;
			}
			float s = (time - k0.time) / dt;
			float s2 = s * s;
			float s3 = s2 * s;
			float h00 = 2f * s3 - 3f * s2 + 1f;
			float h10 = s3 - 2f * s2 + s;
			float h01 = -2f * s3 + 3f * s2;
			float h11 = s3 - s2;
			return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
		}
	}
}
