/*
 * Keeps one progress counter per achievement ID, with a shared instance that Instance creates on
 * first use. The constructor adds an entry at zero progress for each of the seven ID constants, so
 * a lookup by any of them finds an entry. GetAchievements returns the manager's own dictionary, so
 * callers change progress on the very objects the manager holds.
 */
using System.Collections.Generic;

public class AchievementManager
{
	public const string ACHIEVEMENT_ELIMINATE = "eliminate";
	public const string ACHIEVEMENT_CIVILIANS = "civilians";
	public const string ACHIEVEMENT_OBJECTS = "objects";
	public const string ACHIEVEMENT_UPGRADES = "upgrades";
	public const string ACHIEVEMENT_MODS = "mods";
	public const string ACHIEVEMENT_STAGES = "stages";
	public const string ACHIEVEMENT_BOSSES = "bosses";

	// Local progress of one achievement, raised by the game
	public class AchievementProgress
	{
		public int progress;
	}

	private static AchievementManager _instance;
	/// <summary>
	/// Keyed by the ACHIEVEMENT_ constants; Dictionary.Add throws on a repeated key, so the ID list
	/// in the constructor must not contain the same ID twice.
	/// </summary>
	private Dictionary<string, AchievementProgress> _achievements = new Dictionary<string, AchievementProgress>();

	public AchievementManager() {
		Trace.Log("NEW " + "ACHIEVEMENT" + " MANAGER");
		foreach(string id in new string[] { ACHIEVEMENT_ELIMINATE, ACHIEVEMENT_CIVILIANS, ACHIEVEMENT_OBJECTS, ACHIEVEMENT_UPGRADES, ACHIEVEMENT_MODS, ACHIEVEMENT_STAGES, ACHIEVEMENT_BOSSES }) {
			_achievements.Add(id, new AchievementProgress());
		}
	}

	public static AchievementManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new AchievementManager();
			}

			return _instance;
		}
	}

	public Dictionary<string, AchievementProgress> GetAchievements() {
		return _achievements;
	}
}
