// Stand-in for Steamworks.NET (the Steam sign-in and achievement service), written for this
// project: the user is signed in, achievements live in memory, each set one is printed when
// stored, and answers come through the registered callbacks on the next frame. Nothing is owned,
// so the DLC callback never fires.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks {
	public enum EResult { k_EResultOK, k_EResultInvalidParam }

	public struct AppId_t {
		internal readonly uint m_AppId;
		public AppId_t(uint value) { m_AppId = value; }
	}

	public struct CGameID {
		readonly ulong m_GameID;
		public CGameID(AppId_t nAppID) { m_GameID = nAppID.m_AppId; }
		public static explicit operator ulong(CGameID id) { return id.m_GameID; }
		public override string ToString() { return m_GameID.ToString(); }
	}

	public struct UserStatsReceived_t { public ulong m_nGameID; public EResult m_eResult; }
	public struct UserStatsStored_t { public ulong m_nGameID; public EResult m_eResult; }
	public struct UserAchievementStored_t { public ulong m_nGameID; public string m_rgchAchievementName; public uint m_nCurProgress; public uint m_nMaxProgress; }
	public struct DlcInstalled_t { }

	public sealed class Callback<T> {
		public delegate void DispatchDelegate(T param);
		public static Callback<T> Create(DispatchDelegate func) {
			SteamCallbacks.Register(typeof(T), o => func((T)o));
			return new Callback<T>();
		}
	}

	// Registered callbacks, and the answers waiting for the next frame.
	static class SteamCallbacks {
		static readonly List<KeyValuePair<Type, Action<object>>> sHandlers = new List<KeyValuePair<Type, Action<object>>>();
		static readonly List<object> sPending = new List<object>();
		static bool sHooked;

		internal static void Register(Type aType, Action<object> aHandler) { sHandlers.Add(new KeyValuePair<Type, Action<object>>(aType, aHandler)); }
		internal static void Post(object aParam) {
			sPending.Add(aParam);
			if (!sHooked) { sHooked = true; EngineLoop.onFrameStart += Flush; }
		}
		static void Flush() {
			Unhook();
			List<object> now = new List<object>(sPending);
			sPending.Clear();
			foreach (object param in now)
				foreach (KeyValuePair<Type, Action<object>> h in sHandlers.ToArray())
					if (h.Key == param.GetType()) {
						try { h.Value(param); } catch (Exception ex) { EngineLoop.Report(ex); }
					}
		}
		static void Unhook() { if (sHooked) { sHooked = false; EngineLoop.onFrameStart -= Flush; } }
		internal static void Reset() { Unhook(); sHandlers.Clear(); sPending.Clear(); }
	}

	public static class SteamUserStats {
		static readonly HashSet<string> sAchieved = new HashSet<string>();
		static readonly List<string> sUnstored = new List<string>();
		static ulong GameID { get { return (ulong)new CGameID(SteamUtils.GetAppID()); } }

		public static bool RequestCurrentStats() {
			UserStatsReceived_t r = new UserStatsReceived_t();
			r.m_nGameID = GameID; r.m_eResult = EResult.k_EResultOK;
			SteamCallbacks.Post(r);
			return true;
		}
		public static bool SetAchievement(string pchName) {
			if (string.IsNullOrEmpty(pchName)) return false;
			if (sAchieved.Add(pchName)) sUnstored.Add(pchName);
			return true;
		}
		public static bool GetAchievement(string pchName, out bool pbAchieved) {
			pbAchieved = pchName != null && sAchieved.Contains(pchName);
			return !string.IsNullOrEmpty(pchName);
		}
		// Prints each achievement set since the last store, then answers on the next frame.
		public static bool StoreStats() {
			UserStatsStored_t s = new UserStatsStored_t();
			s.m_nGameID = GameID; s.m_eResult = EResult.k_EResultOK;
			SteamCallbacks.Post(s);
			foreach (string name in sUnstored) {
				Console.WriteLine("ACHIEVEMENT " + name);
				UserAchievementStored_t a = new UserAchievementStored_t();
				a.m_nGameID = GameID; a.m_rgchAchievementName = name;
				SteamCallbacks.Post(a);
			}
			sUnstored.Clear();
			return true;
		}
		// No achievement texts are loaded: every attribute reads as the achievement's name.
		public static string GetAchievementDisplayAttribute(string pchName, string pchKey) { return pchName; }
		// For tests: forgets achievements, callbacks and waiting answers.
		public static void Reset() { sAchieved.Clear(); sUnstored.Clear(); SteamCallbacks.Reset(); }
	}

	public static class SteamUtils {
		public static AppId_t GetAppID() { return new AppId_t(1); }
		public static bool IsOverlayEnabled() { return true; }
	}

	public static class SteamFriends {
		public static void ActivateGameOverlayToWebPage(string pchURL) { Console.WriteLine("STEAM OVERLAY: " + pchURL); }
	}
}
