using UnityEngine;
using System.Collections.Generic;
using Steamworks;

//-----------------------------------------------------------------------------
// Purpose: Stats & Achievement manager
//-----------------------------------------------------------------------------
class SteamStatsAndAchievements : MonoBehaviour
{
	GameV3 game;
	private Steamworks.CGameID m_GameID;
	private bool m_bRequestedStats;
	private bool m_bStatsValid;
	private bool m_bStoreStats;

    private int uniqueStoriesComplete;
    private int uniqueWeaponsObtained;
    private int playthroughComplete;
    private int weaponsCrafted;
    private int researchComplete;
    private int trainingComplete;
    private int enemiesDefeated;
    private int keyItemsObtained;

	protected Steamworks.Callback<Steamworks.UserStatsReceived_t> m_UserStatsReceived;
	protected Steamworks.Callback<Steamworks.UserStatsStored_t> m_UserStatsStored;
	protected Steamworks.Callback<Steamworks.UserAchievementStored_t> m_UserAchievementStored;
	protected Steamworks.Callback<Steamworks.DlcInstalled_t> m_DlcInstalled;

	private static Dictionary<string, int> jv;

	void OnEnable ()
	{
		// The game is looked up before the Steam check, so the achievement checks still have it
		// when Steam is not running.
		game = GameObject.Find("Game").GetComponent<GameV3>();

		if (!SteamManager.Initialized)
			return;

		// Cache the GameID for use in the Callbacks.
		m_GameID = new Steamworks.CGameID(Steamworks.SteamUtils.GetAppID());

		// Callbacks.
		m_UserStatsReceived = Steamworks.Callback<Steamworks.UserStatsReceived_t>.Create(OnUserStatsReceived);
		m_UserStatsStored = Steamworks.Callback<Steamworks.UserStatsStored_t>.Create(OnUserStatsStored);
		m_UserAchievementStored = Steamworks.Callback<Steamworks.UserAchievementStored_t>.Create(OnAchievementStored);
		m_DlcInstalled = Steamworks.Callback<Steamworks.DlcInstalled_t>.Create(OnDlcInstalled);

		// These need to be reset to get the stats upon an Assembly reload in the Editor.
		m_bRequestedStats = false;
		m_bStatsValid = false;
	}

	void Update ()
	{
		if (!SteamManager.Initialized)
			return;
		// RequestCurrentStats is retried each frame until it returns true.
		if (!m_bRequestedStats)
		{
			// Is Steam Loaded? if no, can't get stats, done
			if (!SteamManager.Initialized)
			{
				m_bRequestedStats = true;
				return;
			}

			// If yes, request our stats
			bool bSuccess = Steamworks.SteamUserStats.RequestCurrentStats();

			// This function should only return false if we weren't logged in, and we already checked that.
			// But handle it being false again anyway, just ask again later.
			m_bRequestedStats = bSuccess;
		}

		// Nothing is stored until OnUserStatsReceived has accepted a successful result for this
		// game.
		if (!m_bStatsValid)
			return;

		// Store stats in the Steam database if necessary
		if (m_bStoreStats)
		{
			// already set any achievements in UnlockAchievement

			bool bSuccess = Steamworks.SteamUserStats.StoreStats();
			// If this failed, we never sent anything to the server, try
			// again later.
			m_bStoreStats = !bSuccess;
		}

        
	}

	/// <summary>
	/// Clearing the flag makes the next Update request the stats again.
	/// </summary>
	public void requestStats()
	{		
		// this function is only necessary on start-up to only check achievements after the stats are up to date
		m_bRequestedStats = false;
	}
	
	public bool checkAchievementStatus()
	{
        GameDataV3 gameData = game.getGameData();
        List<GameAchievement> checkList = gameData.getAchievementList();

        foreach(GameAchievement achievement in checkList)
        {
            bool achievementStatus = checkUnlockCondition(achievement.getSuccessCondition(), achievement.getReqCount(), achievement.getCheckString());
            if(achievementStatus == true) {
                unlockAchievement(achievement.getSteamId());
            }
        }
		return false;
	}

    /// <summary>
    /// Only achievements with this success condition are checked. The count and param are compared
    /// against each achievement's check string.
    /// </summary>
    public bool checkAchievementStatus(string successCondition, int count, string param)
    {
        GameDataV3 gameData = game.getGameData();
        List<GameAchievement> checkList = gameData.getAchievementListBySuccessCondition(successCondition);

        foreach (GameAchievement achievement in checkList)
        {
            bool achievementStatus = checkUnlockCondition(achievement.getSuccessCondition(), achievement.getReqCount(), achievement.getCheckString(), count, param);
            if (achievementStatus == true)
            {
                unlockAchievement(achievement.getSteamId());
            }
        }
        return false;
    }

	public void unlockAchievement(string achievementSteamID)
	{
        if (SteamManager.Initialized)
        {
            // Already-unlocked achievements are skipped, so no store is queued for them.
            if (!getAchievementStatus(achievementSteamID))
            {
                SteamUserStats.SetAchievement(achievementSteamID);
                // The store is sent by Update on a later frame, and only once the stats are valid.
                m_bStoreStats = true;
            }
        }
	}

	public bool getAchievementStatus(string achievementSteamId)
	{
		// If GetAchievement fails, the out value is still read, and this returns false.
		bool bThisAchievement = false;
		Steamworks.SteamUserStats.GetAchievement(achievementSteamId,out bThisAchievement);
		return bThisAchievement;

	}

    public string getAchievementDesc(string achievementSteamId)
    {
        return SteamUserStats.GetAchievementDisplayAttribute(achievementSteamId, "desc");
    }

	//-----------------------------------------------------------------------------
	// Purpose: We have stats data from Steam. It is authoritative, so update
	//			our data with those results now.
	//-----------------------------------------------------------------------------
	private void OnUserStatsReceived (UserStatsReceived_t pCallback)
	{
		if (!SteamManager.Initialized)
			return;

		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			if (EResult.k_EResultOK == pCallback.m_eResult)
			{
				CommonAPI.debug("Received stats and achievements from Steam\n");

				m_bStatsValid = true;
				
				List<GameAchievement> checkList = game.getGameData().getAchievementList();
				
				// load achievements
				bool ret = false;
				foreach(GameAchievement vCheck in checkList)
				{
					// The out value is overwritten by the call's return value, so ret reports only
					// whether the ID was found, not whether it is unlocked.
					ret = SteamUserStats.GetAchievement(vCheck.getSteamId(), out ret);
					if(ret) 
					{ 
					} 
					else 
					{ 
						CommonAPI.debugError("SteamUserStats.GetAchievement failed for Achievement " +vCheck.getSteamId()+ "\nIs it registered in the Steam Partner site?"); }
				}
			}
			else
			{
				CommonAPI.debug("RequestStats - failed, " + pCallback.m_eResult);
			}
		}
	}


	//-----------------------------------------------------------------------------
	// Purpose: Result of our request to store the user stats.
	//-----------------------------------------------------------------------------
	private void OnUserStatsStored (UserStatsStored_t pCallback)
	{
        // we may get callbacks for other games' stats arriving, ignore them
        CommonAPI.debug("gameID: " + m_GameID + " callback gameID: " + pCallback.m_nGameID);
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			if (EResult.k_EResultOK == pCallback.m_eResult)
			{
				CommonAPI.debug("StoreStats - success");
			}
			else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
			{
				// One or more stats we set broke a constraint. They've been reverted,
				// and we should re-iterate the values now to keep in sync.
				CommonAPI.debug("StoreStats - some failed to validate");
				// Fake up a callback here so that we re-load the values.
				Steamworks.UserStatsReceived_t callback = new Steamworks.UserStatsReceived_t();
				callback.m_eResult = EResult.k_EResultOK;
				callback.m_nGameID = (ulong)m_GameID;
				OnUserStatsReceived(callback);
			}
			else
			{
				CommonAPI.debug("StoreStats - failed, " + pCallback.m_eResult);
			}
		}
	}

	//-----------------------------------------------------------------------------
	// Purpose: An achievement was stored or its progress was updated.
	//-----------------------------------------------------------------------------
	private void OnAchievementStored (UserAchievementStored_t pCallback)
	{
        // we may get callbacks for other games' stats arriving, ignore them
        CommonAPI.debug("gameID: " + m_GameID + " callback gameID: " + pCallback.m_nGameID);
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			// A maximum progress of 0 marks a full unlock rather than a progress update.
			if (0 == pCallback.m_nMaxProgress)
			{
				CommonAPI.debug("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
			}
			else
			{
				CommonAPI.debug("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
			}
		}
	}

	private void OnDlcInstalled (DlcInstalled_t pCallback)
	{
		CommonAPI.debug("dlc is installed");
	}

    //-----------------------------------------------------------------------------
    // Purpose: Display the user's current stats and achievements
    //-----------------------------------------------------------------------------
    public void Render()
    {
        if (!SteamManager.Initialized)
        {
            GUILayout.Label("Steamworks not Initialized");
            return;
        }
    }

    /// <summary>
    /// Open a url in the steam overlay or the browser
    /// </summary>
    public void openOverlayURL(string url, bool demoOnly = false)
    {
        // When demoOnly is true, no page is opened at all.
        if (demoOnly == true)
        {
            return;
        }
        // This falls back to the system browser when Steam is not running or its overlay is
        // disabled.
        if (SteamManager.Initialized && SteamUtils.IsOverlayEnabled())
        {
            SteamFriends.ActivateGameOverlayToWebPage(url);
        }
        else
        {
            Application.OpenURL(url);
        }
    }


    /// <summary>
    /// Unknown conditions return false. The countParam and stringParam defaults apply when this is
    /// called from the overload without arguments.
    /// </summary>
    private bool checkUnlockCondition(string aCondition, int reqAmt, string checkString, int countParam = 0, string stringParam = "")
    {
        PlayerV3 player = game.getPlayer();
        GameDataV3 gameData = game.getGameData();
        
        switch (aCondition)
        {
            case "SORT_COUNT":
                if (player.getTotalStat("SORTED") >= reqAmt)
                    return true;
                break;
                
            case "ORDER_COUNT":
                if (player.getTotalStat("ORDER") >= reqAmt)
                    return true;
                break;
            case "DISH_COUNT":
                if (player.getTotalStat("DISH") >= reqAmt)
                    return true;
                break;
            case "HEAVEN_COUNT":
                if (player.getTotalStat("HEAVEN") >= reqAmt)
                    return true;
                break;
            case "BREW_COUNT":
                if (player.getTotalStat("BREW") >= reqAmt)
                    return true;
                break;

            case "RECIPE_COUNT":
                if (player.getFilteredRecipeList("ALL", true, false, true).Count >= reqAmt)
                    return true;
                break;
                
            case "STARCH_SPEND": // starch value should be stored as an int, not a long
                if (player.getTotalStat("STARCH_SPEND") >= reqAmt)
                    return true;
                break;
            
            // Event conditions need the check string to equal stringParam. With the defaults of ""
            // and 0, they match only an empty check string with reqAmt of 0 or less.
            case "SHOWDOWN_BEAT":
                
                if (checkString == stringParam && countParam >= reqAmt)
                    return true;
                
                break;
            // This tests equality, not a minimum, so it unlocks only while the current level index
            // is exactly reqAmt.
            case "CIRCLE_REACHED":
                
                if ((player.getCurrentLevel()).getLevelIndex() == reqAmt)
                    return true;
                else
                    return false;
                
            case "SCORE_LUNCH":
                
                if (checkString == stringParam && countParam >= reqAmt)
                    return true;
                
                break;
            case "SCORE_DINNER":
                
                if (checkString == stringParam && countParam >= reqAmt)
                    return true;
                
                break;
            case "SCORE_MAX":
                
                if (checkString == stringParam && countParam >= reqAmt)
                    return true;
                
                break;
            case "DEITY_VISIT":
                
                if (checkString == stringParam && countParam >= reqAmt)
                    return true;
                
                break;
        }

        return false;
    }
}
