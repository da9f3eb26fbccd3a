/*
 * Adds a versioned local cache to master-data models. NeedCacheUpdate first pulls the encrypted
 * cache file into memory, then compares its version with the version listed in the master data.
 * DownloadData fetches the JSON for the current master version as a coroutine, loads it through
 * the subclass, copies in the master version and rewrites the cache. A failed download shows a
 * dialog and resets the game when it is dismissed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Models
{
	[System.Serializable]
	public abstract class WebModelBaseCachable : WebModelBase
	{
		/// <summary>
		/// Marked NonSerialized, so a copy read back from the cache always starts as not loaded.
		/// </summary>
		[System.NonSerialized]
		protected bool _isLoaded;

		public bool IsLoaded { get { return this._isLoaded; } }

		public abstract void ClearCache();

		public abstract bool NeedCacheUpdate();

		public abstract Coroutine DownloadData();
	}

	[System.Serializable]
	public abstract class WebModelBaseCached<T> : WebModelBaseCachable where T : class
	{
		[System.NonSerialized]
		private bool _isDownloading = false;

		/// <summary>
		/// Serialized with the object, so the cache file carries the version it was written at.
		/// </summary>
		private int _version;
		public bool IsDownloading { get { return this._isDownloading; } private set { this._isDownloading = value; } }
		public int version { get{ return this._version; } set { this._version = value; } }

		[System.NonSerialized]
		private bool isDialogOpen = false;

		protected abstract string DataName { get; }
		protected virtual string FileName
		{
			get
			{
				return string.Format( "{0}", this.DataName );
			}
		}

		protected virtual string FileURL
		{
			get
			{
				// For example, a MasterDataVersion of 12 and a DataName of cards give the base URL
				// followed by 12/cards.json.
				return string.Format( "{0}{1}/{2}.json"
					, GameConfig.MasterDataURL, MonoSingleton<WebModelData>.GetInstance.CurrentVersionInfo.MasterDataVersion, this.DataName );
			}
		}

		protected virtual void RefreshVersion()
		{
			if( ASingleton<WebModelData>.HasInstance() )
			{
				var masterVersion = MonoSingleton<WebModelData>.GetInstance.MasterData.GetMasterVersion( this.DataName );
				if( null != masterVersion )
				{
					this.version = masterVersion.version;
				}
			}
		}

		public override void ClearCache ()
		{
			Serializer.Clear( this.FileName );
		}

		protected abstract void OnLoadDataFromCache( T cachedObj );

		protected abstract void LoadDataFromArrayList( ArrayList list );

		private void LoadDataAndCache( ArrayList list )
		{
			this.LoadDataFromArrayList( list );
			this.RefreshVersion();

			// The version is refreshed before the save so that the cached file records the master
			// version and a later NeedCacheUpdate sees it as current.
			Serializer.SaveEncrypted<T>( this.FileName, this as T );

			this._isLoaded = true;
		}

		public void LoadDataFromCache()
		{
			var cachedObj = Serializer.LoadEncrypted<T>( this.FileName ) as WebModelBaseCached<T>;
			// A missing cache file returns here and leaves the model not loaded.
			if( null == cachedObj ) { return; }
			// Data is copied only when the cached version differs from the one in memory. An equal
			// version marks the model loaded without reloading anything.
			if( this.version != cachedObj.version )
			{
				this.version = cachedObj.version;
				this.OnLoadDataFromCache( cachedObj as T );
			}

			this._isLoaded = true;
		}

		public override bool NeedCacheUpdate ()
		{
			var masterVersion = MonoSingleton<WebModelData>.GetInstance.MasterData.GetMasterVersion( this.DataName );
			if( masterVersion != null )
			{
				// For example, a cache at version 3 against a master entry at version 4 returns
				// true. A data name missing from the version table always returns false.
				if( ! this.IsLoaded )
				{
					this.LoadDataFromCache();
				}
				if( this.version != masterVersion.version )
				{
					return true;
				}
			}
			return false;
		}

		public override Coroutine DownloadData ()
		{
			if( ! this.IsDownloading )
			{
				return MonoSingleton<ApiManager>.GetInstance.StartCoroutine( this.DownloadData_IE() );
			}
			// A call made while a download is running gets null instead of that download's
			// coroutine, so yielding on it does not wait.
			return null;
		}

		private IEnumerator DownloadData_IE()
		{
			this.IsDownloading = true;

			var request = new WWW( this.FileURL );
			yield return request;

			if( string.IsNullOrEmpty( request.error ) )
			{
				var list = HTTP.JsonSerializer.Decode< ArrayList >( request.text );
				this.LoadDataAndCache( list );
			}
			else
			{
				this.isDialogOpen = true;
				DialogManager.OpenDialog_OK(
					Localization.Get( "ERROR_MSG_DOWNLOAD_MASTER_DATA_FAIL" ),
					this.OnTap_OkReset );

				// Waits a frame at a time until the dialog's OK handler clears the flag; that
				// handler also resets the game.
				while( this.isDialogOpen )
				{
					yield return null;
				}
			}

			this.IsDownloading = false;
		}

		private void OnTap_OkReset()
		{
			DialogManager.CloseDialog_OK();
			this.isDialogOpen = false;
			ResetSceneController.ResetGame();
		}
	}
}
