namespace AtRevitCommands
{
	/// <summary>
	/// Plain class that does not implement IExternalCommand.
	/// </summary>
	public class CRegenerate
	{
		public CRegenerate()
		{
		}
	}
}
