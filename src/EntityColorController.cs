/*
 * Keeps a list of pushed colours, each with an id and a start time. Refresh picks the one to show
 * and evaluates it at the time since its push. Update drops finished non-looping entries each
 * frame, and PushColor and RemoveColor refresh at once. The outline fields are only stored here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tint and outline shown on the fighter's model: of the pushed colours the highest priority
/// wins, the latest among equals.
/// </summary>
public class EntityColorController : MonoBehaviour
{
	[Serializable]
	public class ColorInfos
	{
		/// <summary>
		/// Shapes the blend over one run of the colour when set; otherwise it fades in, holds, fades out.
		/// </summary>
		public AnimationCurve Curve;
		public float FadeInTime;
		public float FadeOutTime;
		public Color From = Color.black;
		public Color To = Color.white;
		public float Time = 1f;
		public bool IsLoop;

		public float Period
		{
			get { return FadeInTime + Time + FadeOutTime; }
		}

		public Color Evaluate(float elapsed)
		{
			float period = Period;
			if (IsLoop && period > 0f)
			{
				// Looping wraps the time into one period. For example, with fade-in 0.2, time 1
				// and fade-out 0.3 the period is 1.5, so 2.0 seconds evaluates as 0.5, which falls
				// in the hold.
				elapsed %= period;
			}
			float weight;
			if (Curve != null)
			{
				weight = Curve.Evaluate(period > 0f ? elapsed / period : 1f);
			}
			else if (elapsed < FadeInTime)
			{
				weight = elapsed / FadeInTime;
			}
			else if (elapsed <= FadeInTime + Time || FadeOutTime <= 0f)
			{
				weight = 1f;
			}
			else
			{
				// Weight falls from 1 to 0 over the fade-out. With the same numbers, 1.35 seconds
				// gives 1 - 0.15 / 0.3 = 0.5.
				weight = 1f - (elapsed - FadeInTime - Time) / FadeOutTime;
			}
			return Color.Lerp(From, To, weight);
		}
	}

	public enum ColorPriorities
	{
		PassiveEffect,
		Damage
	}

	private class PushedColor
	{
		public int Id;
		public ColorInfos Infos;
		public ColorPriorities Priority;
		public float StartTime;
	}

	private readonly List<PushedColor> colors = new List<PushedColor>();
	private int nextId;

	public Color CurrentColor { get; private set; }
	public bool HasOutline { get; private set; }
	public Color OutlineColor { get; private set; }

	public int PushColor(ColorInfos infos, ColorPriorities priority)
	{
		colors.Add(new PushedColor { Id = nextId, Infos = infos, Priority = priority, StartTime = Time.time });
		Refresh();
		// nextId is returned before it is incremented, so the id matches the entry just added.
		return nextId++;
	}

	public void RemoveColor(int id)
	{
		colors.RemoveAll(x => x.Id == id);
		Refresh();
	}

	public void SetOutlineColor(Color color)
	{
		HasOutline = true;
		OutlineColor = color;
	}

	public void ClearOutlineColor()
	{
		HasOutline = false;
	}

	void Update()
	{
		colors.RemoveAll(x => !x.Infos.IsLoop && Time.time - x.StartTime >= x.Infos.Period);
		Refresh();
	}

	private void Refresh()
	{
		PushedColor shown = null;
		foreach (PushedColor color in colors)
		{
			// Because the test is >=, a later entry of equal priority replaces an earlier one. The
			// newest of the highest priority is shown.
			if (shown == null || color.Priority >= shown.Priority)
			{
				shown = color;
			}
		}
		// With nothing pushed, the colour falls back to black.
		CurrentColor = shown == null ? Color.black : shown.Infos.Evaluate(Time.time - shown.StartTime);
	}
}
