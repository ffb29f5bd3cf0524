// Stand-in for the SteamManager helper script that ships with Steamworks.NET, written for this
// project: Steam is always signed in here.
using UnityEngine;

public class SteamManager : MonoBehaviour {
	public static bool Initialized { get { return true; } }
}
