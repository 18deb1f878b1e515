// Grants what each product holds
public static class IAPActions
{
	public const string Story = "STORY_FULL";
	public const string Coins = "COINS";
	public const string BaseAliens = "BASE_ALIENS";
	public const string UpgradedBaseAliens = "UPGRADED_BASE_ALIENS";
	public const string SeasonPass = "SEASON_PASS";

	public static void BuyStory() {
		DataMaskManager.SetEncryptedInt(Story, 1);
	}

	public static void BuyCoins(int amount) {
		// Reads the stored balance, or 0 if none is saved, and stores it plus amount; two calls
		// with 100 from an empty store leave 200.
		DataMaskManager.SetEncryptedInt(Coins, DataMaskManager.GetDecryptedInt(Coins, 0) + amount);
	}

	public static void BuyBundle2() {
		BuyStory();
		DataMaskManager.SetEncryptedInt(BaseAliens, 1);
		BuyCoins(50000);
	}

	public static void BuyBundle3() {
		BuyBundle2();
		DataMaskManager.SetEncryptedInt(UpgradedBaseAliens, 1);
	}

	/// <summary>
	/// Each bundle contains the one before it, so BuyBundle4 grants the story, base aliens, 50000
	/// coins, upgraded base aliens and the season pass.
	/// </summary>
	public static void BuyBundle4() {
		BuyBundle3();
		DataMaskManager.SetEncryptedInt(SeasonPass, 1);
	}
}
