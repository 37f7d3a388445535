namespace DeviceDriver
{
	/// <summary>
	/// Logic comparison function.
	/// </summary>
	public enum enumLogicComparison
	{
		/// <summary>
		/// Values are explicit so that stored numbers keep their meaning if members are reordered.
		/// </summary>
		enAnd = 0,		enNand = 1,
		enOr = 2,		enNor = 3,
		enXor = 4,		enNot = 5
	}
}
