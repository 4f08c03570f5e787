// Stand-in for the Unity engine: Keyframe and AnimationCurve (Hermite-interpolated curve).
using System;
using System.Collections.Generic;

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

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			m_Time = time;
			m_Value = value;
			m_InTangent = inTangent;
			m_OutTangent = outTangent;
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

		public AnimationCurve()
		{
			m_Keys = new Keyframe[0];
		}

		// Like Unity, reading returns a copy and assigning sorts the keys by time.
		public Keyframe[] keys
		{
			get { return (Keyframe[])m_Keys.Clone(); }
			set { SetKeys(value); }
		}

		public int length { get { return m_Keys.Length; } }

		public Keyframe this[int index] { get { return m_Keys[index]; } }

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

		public int AddKey(float time, float value)
		{
			return AddKey(new Keyframe(time, value));
		}

		public int AddKey(Keyframe key)
		{
			for (int i = 0; i < m_Keys.Length; i++)
			{
				if (m_Keys[i].time == key.time)
				{
					return -1;
				}
			}
			List<Keyframe> list = new List<Keyframe>(m_Keys);
			int index = 0;
			while (index < list.Count && list[index].time < key.time)
			{
				index++;
			}
			list.Insert(index, key);
			m_Keys = list.ToArray();
			return index;
		}

		public int MoveKey(int index, Keyframe key)
		{
			RemoveKey(index);
			return AddKey(key);
		}

		public void RemoveKey(int index)
		{
			List<Keyframe> list = new List<Keyframe>(m_Keys);
			list.RemoveAt(index);
			m_Keys = list.ToArray();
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

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if (timeStart == timeEnd)
			{
				return new AnimationCurve(new Keyframe(timeStart, valueStart));
			}
			float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if (timeStart == timeEnd)
			{
				return new AnimationCurve(new Keyframe(timeStart, valueStart));
			}
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}

		public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
		{
			return Linear(timeStart, value, timeEnd, value);
		}
	}
}
