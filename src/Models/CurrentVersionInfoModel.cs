namespace Models
{
	/// <summary>
	/// The reply of the version check: the endpoints, the maintenance flag and the master data
	/// version whose tables are to be used.
	/// </summary>
	public class CurrentVersionInfoModel : VersionModel
	{
		public int master_version { get; set; }

		public int MasterDataVersion { get { return this.master_version; } }
	}
}
