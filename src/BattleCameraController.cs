using UnityEngine;

/// <summary>
/// Follows the local player from a fixed offset; shakes and zooms are short effects on top of it.
/// </summary>
public class BattleCameraController : SimpleSingleton<BattleCameraController>
{
	public Vector3 Offset = new Vector3(0f, 8f, -8f);
	public float ShakeTime = 0.3f;
	public float ShakeStrength = 0.2f;
	public float ZoomTime = 0.5f;

	private float shakeEnd;
	private float zoomEnd;
	private float zoomValue;

	public void DoShake()
	{
		shakeEnd = Time.time + ShakeTime;
	}

	/// <summary>
	/// Moves the camera closer by the given share of its offset for ZoomTime.
	/// </summary>
	public void DoZoomEffect(float zoomValue)
	{
		this.zoomValue = zoomValue;
		zoomEnd = Time.time + ZoomTime;
	}

	void LateUpdate()
	{
		AEntityContainer player = PlayerManager.HasInstance() ? PlayerManager.GetInstance.MyPlayer : null;
		if (player == null || player.Entity == null)
		{
			return;
		}
		Vector3 offset = Offset * (Time.time < zoomEnd ? 1f - zoomValue : 1f);
		if (Time.time < shakeEnd)
		{
			offset += new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * ShakeStrength;
		}
		transform.position = player.Entity.LocalTransform.position + offset;
		transform.LookAt(player.Entity.LocalTransform.position);
	}
}
