// Stand-in for Steam (Steamworks.NET's API, with just the members that SteamAchievements calls): this user's
// achievements are held in memory, as Steam's servers would hold them, and the callbacks answer at once.
// No licence or DRM check. Not Valve's code.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
	public enum EResult { k_EResultOK = 1, k_EResultInvalidParam = 8 }

	public struct UserStatsReceived_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserStatsStored_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserAchievementStored_t { }

	public struct CGameID
	{
		ulong id;
		public CGameID(uint appId) { id = appId; }
		public static explicit operator ulong(CGameID gameId) { return gameId.id; }
	}

	public static class SteamUtils
	{
		// the stand-in's app id
		public static uint GetAppID() { return 1; }
	}

	public class Callback<T>
	{
		public delegate void DispatchDelegate(T param);
		static readonly List<DispatchDelegate> handlers = new List<DispatchDelegate>();

		public static Callback<T> Create(DispatchDelegate func)
		{
			handlers.Add(func);
			return new Callback<T>();
		}

		internal static void Run(T param)
		{
			foreach (DispatchDelegate handler in handlers.ToArray()) handler(param);
		}
	}

	public static class SteamUserStats
	{
		static readonly HashSet<string> achieved = new HashSet<string>();

		public static bool RequestCurrentStats()
		{
			Callback<UserStatsReceived_t>.Run(new UserStatsReceived_t { m_nGameID = SteamUtils.GetAppID(), m_eResult = EResult.k_EResultOK });
			return true;
		}

		public static bool StoreStats()
		{
			Player.Print("stats stored");
			Callback<UserStatsStored_t>.Run(new UserStatsStored_t { m_nGameID = SteamUtils.GetAppID(), m_eResult = EResult.k_EResultOK });
			return true;
		}

		public static bool SetAchievement(string name)
		{
			if (achieved.Add(name)) Player.Print("achievement " + name);
			return true;
		}

		public static bool GetAchievement(string name, out bool achieved)
		{
			achieved = SteamUserStats.achieved.Contains(name);
			return true;
		}

		// Display attributes are not configured in the stand-in.
		public static string GetAchievementDisplayAttribute(string name, string key) { return string.Empty; }

		public static bool ResetAllStats(bool achievementsToo)
		{
			if (achievementsToo) achieved.Clear();
			return true;
		}
	}
}
