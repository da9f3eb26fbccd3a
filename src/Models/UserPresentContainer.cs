/*
 * Wraps the server's present list and its total, and offers lookups by present id, by object type
 * and by manage flag. Each lookup scans the whole list, and list must be set before any call.
 * UserPresentModel adds the present fields to RewardInfo and casts its raw integer fields to the
 * two enums.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// 201605
	/// </summary>
	[System.Serializable]
	public class UserPresentContainer : WebModelBase
	{
		public List<UserPresentModel> list { get; set; }

		/// <summary>
		/// 合計数  追加した
		/// </summary>
		public int total { get; set; }

		public UserPresentModel GetPresentFromUserPresentID(int userPresentID)
		{
			// Returns null when no present has that id, and returns the first match if ids repeat.
			return this.list.Find(
				x => x.id == userPresentID);
		}

		public List<UserPresentModel> GetPresentListFromPresentType(ApiConstants.ObjectTypes presentType)
		{
			return this.list.FindAll(
				x => x.GetPresentType() == presentType);
		}

		public List<UserPresentModel> GetPresentListFromPresentManageFlag(UserPresentModel.ManageFlag manageFlag)
		{
			return this.list.FindAll(
				x => x.GetPresentManageFlag() == manageFlag);
		}

		/// <summary>
		/// Builds a filtered list only to count it, so each call allocates a new list; an empty
		/// result gives 0.
		/// </summary>
		public int GetPresentCountFromPresentType(ApiConstants.ObjectTypes presentType)
		{
			return this.list.FindAll(
				x => x.GetPresentType() == presentType).Count;
		}

		public int GetPresentCountFromPresentManageFlag(UserPresentModel.ManageFlag manageFlag)
		{
			return this.list.FindAll(
				x => x.GetPresentManageFlag() == manageFlag).Count;
		}
	}

	/// <summary>
	/// 201605
	/// </summary>
	[System.Serializable]
	public class UserPresentModel : RewardInfo
	{
		/// <summary>
		/// Values follow the raw manage_flag integers: 0 means user and 1 means operator.
		/// </summary>
		public enum ManageFlag
		{
			User,	//ユーザー
			Manage,	//運営
		}

		/// <summary>
		/// プレゼントID
		/// </summary>
		public int id { get; set; }

		/// <summary>
		/// タイトル
		/// </summary>
		public string title { get; set; }

		/// <summary>
		/// プレゼントメーッセージ
		/// </summary>
		public string message { get; set; }

		/// <summary>
		/// 受取日時
		/// </summary>
		public long create_at { get; set; }

		/// <summary>
		/// 管理者フラグ  ユーザーフラグ
		/// </summary>
		public int manage_flag { get; set; }

		/// <summary>
		/// プレゼントの管理者フラグ  追加した
		/// </summary>
		/// <returns></returns>
		public UserPresentModel.ManageFlag GetPresentManageFlag()
		{
			// Values outside the enum are cast unchanged and match neither filter.
			return (UserPresentModel.ManageFlag)this.manage_flag;
		}

		/// <summary>
		/// プレゼントタイプ  追加した
		/// </summary>
		/// <returns></returns>
		public ApiConstants.ObjectTypes GetPresentType()
		{
			return (ApiConstants.ObjectTypes)this.object_type;
		}
	}
}
