/*
 * Pushes a single, non-looping colour blink from black to the chosen colour onto the entity's
 * ColorController at Damage priority, then succeeds at once.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Marble")]
public class BlinkColor : MarbleAction
{
	private EntityColorController.ColorInfos colorInfos;

	public BBParameter<Color> Color = new BBParameter<Color> (UnityEngine.Color.white);
	public BBParameter<float> Time = 0.2f;

	protected override string info
	{
		get
		{
			// Only a null Color parameter yields "INVALID"; Time is not checked.
			if (Color != null)
			{
				return "Blink for " + Time.value + "s.";
			}
			return "INVALID";
		}
	}

	protected override AEntityCommand.ActionResult OnExecuteAction()
	{
		// Built once and reused; the curve and fade times are set only here, while From, To, Time
		// and IsLoop are rewritten on every run.
		if (colorInfos == null)
		{
			colorInfos = new EntityColorController.ColorInfos();
			colorInfos.Curve = null;
			colorInfos.FadeInTime = 0.1f;
			colorInfos.FadeOutTime = 0.1f;
		}
		colorInfos.From = UnityEngine.Color.black;
		colorInfos.To = Color.value;
		colorInfos.Time = Time.value;
		colorInfos.IsLoop = false;
		Self.Entity.ColorController.PushColor(colorInfos, EntityColorController.ColorPriorities.Damage);
		return AEntityCommand.ActionResult.Success;
	}
}
