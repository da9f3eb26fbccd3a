/*
 * Carries the server's version check answer: API and asset endpoints, paths for master, image and
 * gacha data, the Photon server address, and a maintenance flag with its message.
 */
using UnityEngine;


namespace Models
{
	public class VersionModel : WebModelBase
	{
		public VersionModel()
		{
		}
		public VersionModel(string apiURL, string assetURL)
		{
      // State 1 makes a locally built model pass IsValid.
      state = 1;

			end_point = apiURL;
			asset = assetURL;
		}

		//Endpointの状態
		public int state { get; set; }

		//API通信に使うendpoint
		public string end_point {get;set;}
		//Assetバンドルをダウンロードするendpoint
		public string asset {get;set;}
		//マスター情報があるパス
		public string master {get;set;}
		//画像情報があるパス
		public string image {get;set;}
		//Gachaに使う画像があるパス
		public string gacha {get;set;}
		public string text{get;set;}
		//photonサーバのアドレス
		public string photon {get;set;}
		//メンテナンスしている時にtrue
		public bool maintenance {get;set;}
		//メンテナンス文章
		public string message {get;set;}
		public string evt {get;set;}

		/// <summary>
		/// 有効なバージョンチェック結果が得られたかどうか
		/// </summary>
		public bool IsValid()
		{
			// Only state 0 counts as invalid, and the parameterless constructor leaves state at 0.
			return (state != 0);
		}

	}
}
