namespace Models
{
	/// <summary>
	/// A reward: what kind of object and which one.
	/// </summary>
	public interface IRewardInfo
	{
		ApiConstants.ObjectTypes ObjectType { get; }
		int object_id { get; }
	}
}
