/*
 * Lazily created singleton that activates the Google Play Games platform, tracks sign-in through
 * the Social API callback, and pushes locally tracked achievement progress to the platform.
 * Initialize must run first, since it builds the key-to-ID table that the achievement methods
 * read. Both flags are set only by the authentication callback, so achievement calls do nothing
 * until a sign-in succeeds.
 */
using System.Collections.Generic;
using UnityEngine;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GamesServicesManager
{
	private static GamesServicesManager _instance;
	/// <summary>
	/// Keys are AchievementManager's achievement keys; values are the platform achievement IDs.
	/// </summary>
	private Dictionary<string, string> _achievementID;

	public GamesServicesManager() {
		Trace.Log("NEW " + "GAMESSERVICES" + " MANAGER");
	}

	public static GamesServicesManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GamesServicesManager();
			}

			return _instance;
		}
	}

	private bool _isInitialized = false;
	private bool _isSignedIn = false;

	public void Initialize() {
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.InitializeInstance(config);
		// recommended for debugging:
		PlayGamesPlatform.DebugLogEnabled = true;
		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();

		_isInitialized = false;
		_isSignedIn = false;

		initIDs();
	}

	private void initIDs() {
		// A fresh dictionary is built on each call, so repeat calls avoid duplicate-key errors
		// from Add.
		_achievementID = new Dictionary<string, string>();
		_achievementID.Add(AchievementManager.ACHIEVEMENT_ELIMINATE, "CgkIxNDTsKANEAIQAQ");
		_achievementID.Add(AchievementManager.ACHIEVEMENT_CIVILIANS, "CgkIxNDTsKANEAIQAg");
		_achievementID.Add(AchievementManager.ACHIEVEMENT_OBJECTS, "CgkIxNDTsKANEAIQAw");
		_achievementID.Add(AchievementManager.ACHIEVEMENT_UPGRADES, "CgkIxNDTsKANEAIQBA");
		_achievementID.Add(AchievementManager.ACHIEVEMENT_MODS, "CgkIxNDTsKANEAIQBQ");
		_achievementID.Add(AchievementManager.ACHIEVEMENT_STAGES, "CgkIxNDTsKANEAIQBg");
		_achievementID.Add(AchievementManager.ACHIEVEMENT_BOSSES, "CgkIxNDTsKANEAIQBw");
	}

	public void TryAuthenticate() {
		// Skipped once a sign-in has already succeeded.
		if(_isInitialized == false) {
			Social.localUser.Authenticate(didAuthenticate);
		}
	}

	/// <summary>
	/// Shared by both sign-in paths; a failed sign-in clears both flags.
	/// </summary>
	void didAuthenticate(bool success) {
		_isInitialized = success;
		_isSignedIn = success;
	}

	/// <summary>
	/// When signed out this starts sign-in; when signed in it shows a confirm popup whose confirm
	/// action is ManualSignOut.
	/// </summary>
	public void DynamicSignIn() {
		if(_isSignedIn == false) {
			ManualSignIn();
		} else {
			GameObject popup = (GameObject)GameObject.Instantiate(AssetManager.Instance.Load("UI/Popup/PopupConfirm"),new Vector3(0.0f,0.0f,0.0f), new Quaternion());
			popup.transform.SetParent(GameObject.Find("CanvasTransition").transform, false);
			popup.GetComponent<PopupConfirmHandler>().SetText(LocalizableText.getLocalTextAt("gpgs_header"),LocalizableText.getLocalTextAt("gpgs_signout"));
			popup.GetComponent<PopupConfirmHandler>().SetCallBacks(ManualSignOut,null);
		}
	}

	public void ManualSignIn() {
		Social.localUser.Authenticate(didAuthenticate);
	}

	public void ManualSignOut() {
		PlayGamesPlatform.Instance.SignOut();

		_isInitialized = false;
		_isSignedIn = false;
	}

	public void IncrementAchievement(string id) {
		if(_isInitialized == true) {
			Achievement achievement = PlayGamesPlatform.Instance.GetAchievement(_achievementID[id]);
			// The platform adds steps rather than setting them, so only the gap is sent: local
			// progress 7 with 4 platform steps sends 3, and 7 or more platform steps sends
			// nothing.
			if(achievement.CurrentSteps < AchievementManager.Instance.GetAchievements()[id].progress) {
				int value = AchievementManager.Instance.GetAchievements()[id].progress - achievement.CurrentSteps;
				PlayGamesPlatform.Instance.IncrementAchievement(_achievementID[id], value, (bool success) => {
				});
			}
		}
	}

	public void SyncAchievements() {
		foreach(string key in _achievementID.Keys) {
			IncrementAchievement(key);
		}
	}

	public void OpenNativeAchievements() {
		// Runs only when signed in, and the sync starts right after the achievements UI opens.
		if(_isInitialized == true) {
			PlayGamesPlatform.Instance.ShowAchievementsUI();
			SyncAchievements();
		}
	}
}
