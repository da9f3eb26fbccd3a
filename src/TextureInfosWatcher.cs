/*
 * Lists every loaded Texture with its runtime memory size, largest first, and refreshes the list
 * once per second. OnUpdate counts down the timer and rebuilds textureInfoList. OnDisplayGUI only
 * reads that list, so it shows the last snapshot. A single-finger drag scrolls the view.
 */
using UnityEngine;
using UnityEngine.Profiling;
using System.Collections.Generic;

public class TextureInfosWatcher : ADebugWatcher
{
	private class TextureInfo
	{
		public string textureName = string.Empty;
		public uint size;
	}

	/// <summary>
	/// Starts at 0, so the first OnUpdate builds the list at once instead of waiting updateDelay.
	/// </summary>
	private float timer;
	private float updateDelay = 1f;
	private List<TextureInfo> textureInfoList = new List<TextureInfo>();

	private Vector2 scrollPos = Vector2.zero;

	public override string Title
	{
		get
		{
			return "LOADED TEXTURES";
		}
	}

	protected override void OnDisplayGUI()
	{
		scrollPos = GUILayout.BeginScrollView (scrollPos, false, false);
		foreach (var textureInfo in textureInfoList)
		{			
			GUILayout.Label(textureInfo.textureName + " : " + DebugMenu.GetStringForMemorySize(textureInfo.size));	
		}
		GUILayout.EndScrollView();
	}

	protected override void OnUpdate()
	{
		timer -= Time.deltaTime;
		if (timer <= 0f)
		{
			timer = updateDelay;
			updateTextureMemorySize();
		}

		// Reads one finger touchs to scroll the window.
		if(Input.touchCount == 1)
		{
			Touch touch = Input.touches[0];
			if(touch.phase == TouchPhase.Moved)
			{
				scrollPos.y += touch.deltaPosition.y;
			}
		}
	}

	private void updateTextureMemorySize()
	{
		Object[] textures = Resources.FindObjectsOfTypeAll (typeof(Texture));

		// The list is rebuilt from scratch, so textures unloaded since the last pass drop out.
		textureInfoList.Clear();

		foreach (Texture texture in textures)
		{
			TextureInfo textureInfo = new TextureInfo();
			textureInfo.textureName = texture.name;
			textureInfo.size = (uint)Profiler.GetRuntimeMemorySize (texture);
			textureInfoList.Add(textureInfo);
		}

		// Sorts in descending order: sizes 10 and 40 put 40 first. Equal sizes return 0, and
		// List.Sort is not stable, so ties may swap between refreshes.
		textureInfoList.Sort (delegate(TextureInfo x, TextureInfo y)
		                      {
			if (x.size > y.size)
			{
				return -1;
			}
			return x.size < y.size ? 1 : 0;
		} );
	}
}
