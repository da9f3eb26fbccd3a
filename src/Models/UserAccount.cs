namespace Models
{
	/// <summary>
	/// The device's account on the game server; the session it got at login goes with every
	/// request.
	/// </summary>
	public class UserAccount : WebModelBase
	{
		public string uuid { get; set; }
		public string session_id { get; set; }

		public bool IsLoggedIn
		{
			get { return !string.IsNullOrEmpty(this.session_id); }
		}
	}
}
