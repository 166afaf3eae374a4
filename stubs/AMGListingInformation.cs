// Stand-in for the Windows store plugin's listing record.
namespace AMG.MetroStore
{
	public class AMGListingInformation
	{
	}
}
