// Stand-in for the Google Play Games service: sign-in always succeeds; steps kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() => new();
		}
	}

	public class Achievement
	{
		public int CurrentSteps;
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ILocalUser
	{
		private readonly Dictionary<string, int> _steps = new();
		private bool _signedIn;

		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance { get; private set; }

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();

		public static void Activate() => Social.localUser = Instance;

		public void Authenticate(Action<bool> callback) => callback(_signedIn = true);

		public void SignOut() => _signedIn = false;

		public Achievement GetAchievement(string id) => new Achievement { CurrentSteps = _steps.GetValueOrDefault(id) };

		public void IncrementAchievement(string id, int steps, Action<bool> callback)
		{
			if (_signedIn) _steps[id] = _steps.GetValueOrDefault(id) + steps;
			callback(_signedIn);
		}

		/// <summary>
		/// Logs the step counts here, where Google Play Games opens its native achievements screen.
		/// </summary>
		public void ShowAchievementsUI() => Debug.Log("Achievements: " + string.Join(", ", _steps));
	}
}
