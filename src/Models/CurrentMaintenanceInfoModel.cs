namespace Models
{
	/// <summary>
	/// The maintenance the server announced; admins may play through it.
	/// </summary>
	public class CurrentMaintenanceInfoModel : WebModelBase
	{
		public string message { get; set; }
		public long start_at { get; set; }
		public long end_at { get; set; }
		public bool isAdmin { get; set; }

		public void Reset()
		{
			this.message = null;
			this.start_at = 0;
			this.end_at = 0;
			this.isAdmin = false;
		}
	}
}
