/*
 * Shows a scrollable debug panel of runtime information and shortcut buttons. Each frame, OnUpdate
 * samples the frame rate over short windows and, every half second, counts loaded textures and
 * sums their memory. OnDisplayGUI only reads those cached fields, alongside live scene, screen,
 * memory and server-time values. Both methods share scrollPos, which OnUpdate also moves when a
 * single finger drags. Buttons reset the game, cycle quality levels and load test scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Profiling;
using UnityEngine.UI;

public class GeneralInfosWatcher : ADebugWatcher {
	
	int					frameCount	= 0;
    float 				dt 			= 0.0f;
    float 				fps 		= 0.0f;
	int 				textureCount	= 0;
	uint 				textureMemorySize	= 0;
	/// <summary>
	/// Starts at zero, so the first OnUpdate refreshes the texture figures at once.
	/// </summary>
	float 				timer = 0;
	float 				updateRate = 4.0f;  // 4 updates per sec.
	Vector2				scrollPos = Vector2.zero;
	float 				updateDelay = 0.5f;
    public  override string Title { get { return "GENERAL"; } }
	/// <summary>
	/// Tints the rate with rich-text tags: below 10 is red, 10 to 24 is yellow, and 25 or more
	/// stays plain.
	/// </summary>
	string getStringForFPS(int currentFps) {
		string fpsString = currentFps.ToString();
		if(currentFps < 10) {
			fpsString = "<color=red>" + fpsString + "</color>";
		} else if(currentFps < 25) {
			fpsString = "<color=yellow>" + fpsString + "</color>";
		}
		return fpsString;
	}

    protected override void  OnDisplayGUI()
	{
		scrollPos = GUILayout.BeginScrollView(scrollPos);
        GUILayout.Label("Current scene : " + SceneManager.GetActiveScene().name);
        GUILayout.Label("Version : 1.0.4");
        GUILayout.Label("Env Type : " + VersionHolder.EnvType);
        GUILayout.Label("DATA version : " + WebModelData.GetInstance.MasterData.MasterVersion);
		GUILayout.Label("Screen WIDTHxHEIGHT : " + Screen.width + "x" + Screen.height + " ZOOM : " + ApplicationManager.AppliedZoomFactor);
		GUILayout.Label ("FPS : " + getStringForFPS((int)fps));
		GUILayout.Label("TextureCount : " + textureCount);
		GUILayout.Label ("TextureMemory : " + DebugMenu.GetStringForMemorySize (textureMemorySize));
		GUILayout.Label("Allocated memory : "+DebugMenu.GetStringForMemorySize(Profiler.GetTotalAllocatedMemory()));
		GUILayout.Label("Reserved memory : "+DebugMenu.GetStringForMemorySize(Profiler.GetTotalReservedMemory()));
		GUILayout.Label ("SERVER time (local) : " + ApiManager.GetCurrentServerTimeInLocalTimezoneString ());
		ApplicationManager.ProtectAspectRatio = GUILayout.Toggle (ApplicationManager.ProtectAspectRatio, "PROTECT Aspect ratio");
		GUILayout.Space(20);		
        if(GUILayout.Button("RESET GAME", GUILayout.MinHeight(40))){
			ResetSceneController.ResetGame();
        }
		
		// Read before the button is handled, so the label below shows the old level on the frame
		// of the click.
		int qualityLevel = QualitySettings.GetQualityLevel();
		if(GUILayout.Button("Quality switch", GUILayout.MinHeight(40))){
			int qualityIndex = qualityLevel + 1;
			// Wraps past the last level back to the first one.
			if(qualityIndex >= QualitySettings.names.Length) {
				qualityIndex = 0;
			}
			QualitySettings.SetQualityLevel(qualityIndex);
		}
		GUILayout.Label("Current quality : " + QualitySettings.names[qualityLevel]);


		GUILayout.Space(20);		
		if(GUILayout.Button("MAP SELECTION", GUILayout.MinHeight(40))){
			WorldManager.LoadLevel("BattleTestAndSelectionScene");
		}
		if(GUILayout.Button("MODEL WATCHER", GUILayout.MinHeight(40))){
			WorldManager.LoadLevel("ModelWatcherTestScene");
		}
		
		GUILayout.EndScrollView();
	}

	void updateFPS() {
		frameCount++;
		dt += Time.deltaTime;
		// Averages over a window just past a quarter second; for example, 15 frames in 0.26 s
		// gives about 57.7.
		if (dt > 1.0 / updateRate)
		{
			fps = frameCount / dt ;
			// The count and the time restart together, so the next window measures only its own
			// frames.
			frameCount = 0;
			dt = 0.0f;
		}
	}

	void updateTextureMemorySize() {
        var textures = Resources.FindObjectsOfTypeAll(typeof(Texture));
        textureCount = textures.Length;
        // Reset before summing so each refresh reflects only the textures loaded now.
        textureMemorySize = 0;
        foreach (Texture t in textures) {
			textureMemorySize += (uint)Profiler.GetRuntimeMemorySize(t);
        }

    }

    protected override void OnUpdate() {
		updateFPS();
		timer -= Time.deltaTime;
		if(timer <= 0) {
			timer = updateDelay;
			updateTextureMemorySize();
		}
		if(Input.touchCount == 1) {
			Touch touch = Input.touches[0];
			if(touch.phase == TouchPhase.Moved) {
				// Adds the finger's vertical movement to the scroll offset that the GUI reads on
				// its next pass.
				scrollPos.y += touch.deltaPosition.y;
			}
			
		}
	}
}
