// Stand-in for Unity's AnimationCurve and Keyframe: a value over time, linear between its keys and held past the ends.
using System;

namespace UnityEngine
{
	[Serializable]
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
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0)
			{
				return 0f;
			}
			if (time <= keys[0].time)
			{
				return keys[0].value;
			}
			for (int i = 1; i < keys.Length; i++)
			{
				if (time <= keys[i].time)
				{
					float span = keys[i].time - keys[i - 1].time;
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, span > 0f ? (time - keys[i - 1].time) / span : 1f);
				}
			}
			return keys[keys.Length - 1].value;
		}
	}
}
