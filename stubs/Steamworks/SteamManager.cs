// Stand-in for Steamworks.NET's SteamManager: Steam counts as running. Not Valve's code.
public class SteamManager
{
	public static bool Initialized { get { return true; } }
}
