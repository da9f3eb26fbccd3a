namespace Models
{
	/// <summary>
	/// The maintenance the server announced; admins may play through it.
	/// </summary>
	public class CurrentMaintenanceInfoModel : WebModelBase
	{
		public string message { get; set; }
		public bool isAdmin { get; set; }

		public void Reset()
		{
			this.message = null;
			this.isAdmin = false;
		}
	}
}
