namespace Models
{
	/// <summary>
	/// Something the user owns, by its user id (a card or a gadget).
	/// </summary>
	public interface IUserObject
	{
		int id { get; }
	}
}
