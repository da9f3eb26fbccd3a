/*
 * Gates scene loading behind a readiness flag and a list of lock owners. A load request waits
 * until no locks remain (unless forced), marks the world not ready, raises the start event, awaits
 * the outgoing transition, then loads either the target scene or the loading scene. After each
 * single-mode scene load, a lock-wait coroutine marks the world not ready and waits one fixed
 * update. It then prunes destroyed owners until the list is empty, starts the incoming transition
 * if none is running, raises the end event and sets ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WorldManager : MonoSingleton<WorldManager>
{
    public static string NextScene { get; private set; }
    public event Action OnStartWorldLoading;
    public event Action OnEndWorldLoading;
	
	// Lock list
    List<MonoBehaviour> LockOwners = new List<MonoBehaviour>();

	private bool isWaitingLock = false;
	private Coroutine lockWait;

    protected override void Awake()
    {
        base.Awake();
		
		if (IsMarkedForDestroy) {
			return;
		}

        // The first lock wait runs from Awake, so IsReady turns true only after the initial
        // scene's locks clear; a duplicate instance marked for destroy skips it.
        lockWait = StartCoroutine(waitLoadingLocks());
    }
    private void OnEnable()
    {
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
    }
    private void OnDisable()
    {
        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
    }

    private void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode) {
        // Additive loads, and loads arriving while a wait is already running, start no new wait,
        // so at most one lock wait runs at a time.
        if (mode == LoadSceneMode.Single && !isWaitingLock) {
            lockWait = StartCoroutine(waitLoadingLocks());
        }
    }

    public void SimulateSceneChange() {
        SceneManager_sceneLoaded(SceneManager.GetActiveScene(), LoadSceneMode.Single);
    }

    public static void ForceLoadLevel(string sceneName, bool useLoadingScene) {
        GetInstance.executeLoadLevel(sceneName, useLoadingScene, true);
    }

    public static void LoadLevel(string sceneName, bool useLoadingScene)
    {
		GetInstance.executeLoadLevel(sceneName, useLoadingScene, false);
    }
    public static void LoadLevel(string sceneName) {
        LoadLevel(sceneName, false);
    }

    public void ForceNotReady() {
        WorldManager_Log("set NOT READY !");
		IsReady = false;
    }

    private void SetReady() {
        WorldManager_Log("set READY !");
		IsReady = true;
    }

    public Boolean IsReady { get; private set; }
	
    public int LoadingLockCount
    {
        get
        {
            return LockOwners.Count;
        }
    }

	private void executeLoadLevel(string sceneName, bool useLoadingScene = false, bool forceLoading = false) {
		// Non-forced requests need IsReady; a refused request only logs an error and loads
		// nothing.
		if (GetInstance.IsReady || forceLoading) {
			StartCoroutine(loadLevel_IE(sceneName, useLoadingScene, forceLoading));
		}
		else {
			Debug.LogError ("Trying to load a scene, but WorldManager is not ready : " + sceneName + "  next scene : " + NextScene);
		}
    }
	private IEnumerator loadLevel_IE(string sceneName, bool useLoadingScene, bool forceLoading)
    {
        // A forced load skips this wait entirely.
        while (LoadingLockCount > 0 && !forceLoading) {
            yield return null;
        }

        if (forceLoading)
        {
            // A forced load drops every existing lock and stops a running lock wait, so the next
            // scene's lock wait starts from an empty list.
            LockOwners.Clear();
            if (isWaitingLock)
            {
                StopCoroutine(lockWait);
                isWaitingLock = false;
            }
        }
		
        NextScene = sceneName;
        ForceNotReady();

        if (OnStartWorldLoading != null)
        {
            OnStartWorldLoading();
        }

        yield return ScreenManager.GetInstance.LaunchTransition(true);
        
        if(!useLoadingScene) 
        {
            SceneManager.LoadScene(sceneName);    
        }
        else 
        {
            SceneManager.LoadScene("LoadingScene");
        }
    }
    
    IEnumerator waitLoadingLocks() {
        isWaitingLock = true;
        ForceNotReady();
        
        // Waiting one fixed update gives objects in the new scene time to add their locks before
        // the count is first checked.
        yield return new WaitForFixedUpdate();
        while (LoadingLockCount > 0) {
            // Owners destroyed without releasing compare equal to null under Unity's overloaded
            // equality, so they are dropped instead of blocking readiness forever.
            LockOwners.RemoveAll(x => x == null);
            
            yield return null;
        }
        
        if (!ScreenManager.GetInstance.IsInTransition) {
            ScreenManager.GetInstance.LaunchTransition(false);
        }
        
        if (this.OnEndWorldLoading != null) {
            this.OnEndWorldLoading();
        }
        
        SetReady();
        isWaitingLock = false;
		yield break;
    }
	
	public void AddLoadingLock(MonoBehaviour from) {
        WorldManager_Log("add loading lock from : " + from.name);
        LockOwners.Add(from);
	}
	
    public void ReleaseLoadingLock(MonoBehaviour from) {
        WorldManager_Log("release loading lock from : " + from.name);
        LockOwners.Remove(from);
	}
	
	public bool HasLoadingLock(MonoBehaviour from) {
        return HasLoadingLock(from, false);
    }
    
	public bool HasLoadingLock(MonoBehaviour from, bool exclusive) {
        // Exclusive mode is true when every lock belongs to from: with locks [a, a] it is true for
        // a; with [a, b] it is false; with an empty list it is true for any caller.
        if (exclusive && LockOwners.TrueForAll(x => x == from)) {
            return true;
        }
       
        if (!exclusive && LockOwners.Contains(from))
        {
            return true;
        }
        
        return false;
	}
	
    void WorldManager_Log(string log) {
    }
}
