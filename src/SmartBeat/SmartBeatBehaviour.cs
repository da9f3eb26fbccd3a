/*
 * Sets up the SmartBeat class and forwards app events and user data to it. Initialize first calls
 * SmartBeat.init with the key and the enable flag, then turns on each requested option. The
 * screenshot option takes effect only in debug builds. The other methods pass pause state, the
 * user ID and key/value extra data straight through.
 */
using UnityEngine;

namespace SmartBeat {
    //Unityでは、名前空間を記載したからといってC#コードと違い、スクリプトが生成されない
    // MonoBehaviourクラスを継承したクラス名と、ソースファイル名は同じでなければならないため
  public class SmartBeatBehaviour : MonoBehaviour {
    //---------------------------
    // Class Fields
    //---------------------------

    [System.Serializable]
    public class tSmartBeatParameter {
      public bool ScreenShot;         // デバッグスクリーンショットを有効にする（デバッグビルドのみ）
      public bool Log;                // ロギングを有効にする
      public bool DebugLog = false;   // デバッグ出力を有効にする
      public bool LogRedirect = false;// コンソールログのリダイレクトを有効にする
    }

    //---------------------------
    // Instance Methods
    //---------------------------

    /// <summary>
    // APP IDとパラメータ群を渡して初期化
    /// </summary>
    public void Initialize(string api_key, tSmartBeatParameter param) {
      // init must come before the option calls in init(param); the enable flag is whatever
      // shouldEnable returns.
      SmartBeat.init(api_key, shouldEnable());
      init(param);
    }

    #region Private Methods

    // パラメータを渡してSmartBeat初期化
    private void init(tSmartBeatParameter param) {
        // スクリーンショットはデバッグビルドのみ
      if(Debug.isDebugBuild && param.ScreenShot) {
          // スクリーンショットを有効
        SmartBeat.enableScreenshot();
      }

      // Each option flag is checked on its own, so any combination can be enabled.
      if (param.Log) {
          // Enable Log
          SmartBeat.enableLog ();
      }

      if (param.DebugLog) {
          // Enable DebugLog
          SmartBeat.enableDebugLog ("LogTag");
      }
      if (param.LogRedirect) {
          // Enable LogRedirect
          SmartBeat.enableLogRedirect ("Unity");
      }
    }

    // SmartBeat送信するかどうか
    private bool shouldEnable() {
      // Always true, so SmartBeat is always initialised as enabled.
      return true;
    }


    // アプリケーションが一時停止するときもしくは再開するのときSmartBeatに検知してもらう
    // ※この関数はAndroidかiOSのみで呼ばれるためWindowsでは実行されない
    void OnApplicationPause(bool pauseStatus) {
      // Forwards both pausing (true) and resuming (false).
      SmartBeat.onPause(pauseStatus);
    }

    /// <summary>
    /// ログインやサービスでユーザーが識別できるようになったら、
    /// UserIDを取得して、SmartBeatに教えてあげる
    /// </summary>
    public void SetUserID(string user_id) {
      //user_idが空文字のときは、すでにuserIDを設定しているときのみ、
      //userIDが消えてしまう(空文字として設定される)ので事前に空文字チェックは不必要
      SmartBeat.setUserId(user_id);
    }

    /// <summary>
    /// 任意の文字列を追加情報として登録する。
    /// すでに同じキーがあるときは、上書きする
    /// </summary>
    public void AddExtraData(string key, string value) {
      // Passed through without checking key or value.
      SmartBeat.addExtraData(key, value);
    }

    #endregion
  }
}
