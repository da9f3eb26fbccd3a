using Models;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// WEBサーバーとやり取りで必要な情報をここに集約
/// </summary>
public class WebModelData : MonoSingleton<WebModelData>
{

	/// <summary>
	/// ストーリー or クエスト Jump用
	/// 現在のストーリー情報
	/// </summary>
	public Models.MasterData_Adv CurrentADV = null;

	//現在消滅対象  利用してないかも！
	/// <summary>
	/// カード合成時のベースカードを親にジャンプさせる時使用
	/// </summary>
	public Models.IUserObject CurrentCombineBase;

	//現在消滅対象  利用してないかも！
	/// <summary>
	/// カード進化時のベースカードを親にジャンプさせる時使用
	/// </summary>
	public Models.IUserObject CurrentEvolutionBase;

	/// <summary>
	/// マスターデータ
	/// </summary>
	public Models.MasterDataContainer MasterData = new MasterDataContainer();

	/// <summary>
	/// ユーザーアカウント情報、紐付けなど
	/// </summary>
	public Models.UserAccount UserAccount = new UserAccount();

	/// <summary>
	/// ユーザー情報
	/// </summary>
	public UserInfos UserInfos = new UserInfos();

	/// <summary>
	/// 現在のストーリー情報
	/// </summary>
	public Models.StoryModel CurrentStoryModel = new StoryModel();

	/// <summary>
	/// サポートキャラ一覧
	/// </summary>
	public List<Models.UserFriendModel> CurrentSupports = new List< Models.UserFriendModel >();

	/// <summary>
	/// クエスト関連
	/// </summary>
	public Models.CurrentQuestModel CurrentQuestModel = new Models.CurrentQuestModel();

	//メンテナンス状態は起動時に取得するため ゲーム起動時のみ更新
	/// <summary>
	/// 現在のメンテナンス情報
	/// </summary>
	public Models.CurrentMaintenanceInfoModel CurrentMaintenanceInfo = new CurrentMaintenanceInfoModel();

	//メンテナンス状態は起動時に取得するため ゲーム起動時のみ更新
	/// <summary>
	/// 現在のバージョン情報
	/// </summary>
	public Models.CurrentVersionInfoModel CurrentVersionInfo = new CurrentVersionInfoModel();

	/// <summary>
	/// The single shared store reached by the models through MonoSingleton; fields here live for
	/// the whole session.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
	}

}
