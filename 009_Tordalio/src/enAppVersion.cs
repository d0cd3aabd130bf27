namespace Tordalio
{
	/// <summary>
	/// Application type; the values are stored as 0 and 1.
	/// </summary>
	public enum enAppVersion
	{
		Cooling     = 0,
		Heating     = 1
	};
}
