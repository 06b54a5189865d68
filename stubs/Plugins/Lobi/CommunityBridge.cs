// Stand-in for the Lobi community SDK bridge: keeps the scheme, opens nothing.
public static class CommunityBridge
{
	public static string scheme = string.Empty;

	/// Would open the official Lobi community; there is none here.
	public static void officialCommunityHandler() { }
}
