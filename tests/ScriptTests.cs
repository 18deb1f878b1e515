/*
 * Exercises the animator, games-services and purchase components through xUnit facts, driving time
 * by hand with LeanTween.Advance and WorldClock.clock.AdvanceTime instead of waiting. The managers
 * are shared singletons and every popup lives under one CanvasTransition object, so state carries
 * from one test to the next. Scene finds or creates that canvas and returns its newest popup. Buy
 * sets the payment flags for exactly one purchase and clears them afterwards.
 */
using System.Collections.Generic;
using DragonBones;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using w00tSDK;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AnimatorTests
{
	/// <summary>
	/// Green is the starting colour and Red the flash colour, so a restored colour can be told
	/// apart from the flash.
	/// </summary>
	static readonly Color Red = new Color(1f, 0f, 0f), Green = new Color(0f, 1f, 0f);

	[Fact]
	public void SheetFlashesForItsDurationAndPausesItsAnimator()
	{
		GameObject character = new GameObject("Sheet");
		character.AddComponent<SpriteRenderer>().color = Green;
		character.AddComponent<Animator>();
		AnimatorSheet animator = character.AddComponent<AnimatorSheet>();

		// With a 0.5-second flash, the colour is still red at 0.4 s, and after another 0.1 s (0.5
		// in total) the original green is back.
		animator.HitFlash(Red, 0.5f);
		LeanTween.Advance(0.4f);
		Assert.Equal(Red, animator.SprRenderer.color);
		LeanTween.Advance(0.1f);
		Assert.Equal(Green, animator.SprRenderer.color);
		animator.Resume(false);
		Assert.False(animator.StateMachine.enabled);
		animator.Resume(true);
		Assert.True(animator.StateMachine.enabled);
	}

	[Fact]
	public void DragonBonesFlashesAndPausesWithoutRestarting()
	{
		GameObject character = new GameObject("Bones");
		character.AddComponent<Animator>();
		UnityArmatureComponent armature = character.AddComponent<UnityArmatureComponent>();
		armature.color = Green;
		character.AddComponent<DragonBonesSprite>();
		AnimatorDragonBones animator = character.AddComponent<AnimatorDragonBones>();
		armature.animation.Play("walk");

		animator.HitFlash(Red, 0.5f);
		// The flash colour is applied at once, before any tween time passes.
		Assert.Equal(Red, armature.color);
		LeanTween.Advance(0.5f);
		Assert.Equal(Green, armature.color);

		animator.Resume(false);
		Assert.False(armature.animation.isPlaying || armature.enabled || animator.StateMachine.enabled);
		// Playing again by hand while paused and advancing 1 s leaves the time at 0, so the pause
		// holds even against a direct Play.
		armature.enabled = true;
		armature.animation.Play("walk");
		WorldClock.clock.AdvanceTime(1f);
		Assert.Equal(0f, armature.animation.time);

		// Stopped first, to show that Resume(true) turns the components back on without restarting
		// the animation; only the explicit Play that follows lets time reach 1 s.
		armature.animation.Stop();
		animator.Resume(true);
		Assert.False(armature.animation.isPlaying);
		Assert.True(armature.enabled && animator.StateMachine.enabled);
		armature.animation.Play("walk");
		WorldClock.clock.AdvanceTime(1f);
		Assert.Equal(1f, armature.animation.time);
	}
}

public class GamesServicesTests
{
	[Fact]
	public void SignsInThenSignsOutThroughTheConfirmPopup()
	{
		// Fetched first so the childCount checks read the same object the popups are added under.
		Transform canvas = Scene.Canvas();
		GamesServicesManager games = GamesServicesManager.Instance;
		games.Initialize();
		games.TryAuthenticate();

		// Signed in, this asks to sign out. Confirming signs out, and the next call signs in with
		// no popup. The third call opens the popup again, and cancelling it leaves the canvas
		// empty.
		games.DynamicSignIn();
		PopupConfirmHandler popup = Scene.LastPopup();
		Assert.Equal(("Google Play Games", "Sign out of Google Play Games?"), (popup.Title, popup.Message));
		popup.OnConfirm();
		games.DynamicSignIn();
		Assert.Equal(0, canvas.childCount);
		games.DynamicSignIn();
		Scene.LastPopup().OnCancel();
		Assert.Equal(0, canvas.childCount);
	}

	[Fact]
	public void AchievementsSyncToLocalProgressOnlyAfterSignIn()
	{
		GamesServicesManager games = GamesServicesManager.Instance;
		games.Initialize();
		AchievementManager.Instance.GetAchievements()[AchievementManager.ACHIEVEMENT_ELIMINATE].progress = 3;
		games.SyncAchievements();
		// Before sign-in, syncing leaves the remote steps at 0 even though the local progress is
		// 3.
		Assert.Equal(0, PlayGamesPlatform.Instance.GetAchievement("CgkIxNDTsKANEAIQAQ").CurrentSteps);

		games.TryAuthenticate();
		games.SyncAchievements();
		// After sign-in, the remote count ends up equal to the local progress of 3 once the sync
		// and the increment have both run.
		games.IncrementAchievement(AchievementManager.ACHIEVEMENT_ELIMINATE);
		Assert.Equal(3, PlayGamesPlatform.Instance.GetAchievement("CgkIxNDTsKANEAIQAQ").CurrentSteps);
	}
}

public class PurchaseTests
{
	static IAPManager Init(bool w00t)
	{
		// The canvas must exist before initialising, since the purchase flows open popups on it;
		// the same singleton is set up again on each call.
		Scene.Canvas();
		IAPManager.Instance.UseW00t = w00t;
		IAPManager.Instance.Initialize();
		return IAPManager.Instance;
	}

	static List<string> Buy(IAPManager iap, string id, bool pays)
	{
		List<string> answers = new List<string>();
		// Both stores read the same flag value, and the finally block always resets them to false,
		// so no later purchase pays by accident. An empty result means neither callback fired.
		StandardPurchasingModule.Pays = w00t.Pays = pays;
		try { iap.OnPurchaseClicked(id, () => answers.Add("success"), () => answers.Add("fail")); }
		finally { StandardPurchasingModule.Pays = w00t.Pays = false; }
		return answers;
	}

	[Fact]
	public void UnityPurchaseSucceedsOnlyWhenPaidWithAValidReceipt()
	{
		IAPManager iap = Init(false);
		Assert.True(iap.HasInitialized());
		Assert.Equal("₱49.00", iap.GetProductPrice(IAPManager.CoinPack1));
		Assert.Equal(new[] { "fail" }, Buy(iap, IAPManager.CoinPack1, false));
		Assert.Equal(new[] { "success" }, Buy(iap, IAPManager.CoinPack1, true));

		string bundle = Application.bundleIdentifier;
		// A paid purchase under a different bundle identifier calls neither callback; the finally
		// block puts the identifier back for the other tests.
		Application.bundleIdentifier = "com.example.other";
		try { Assert.Empty(Buy(iap, IAPManager.CoinPack2, true)); }
		finally { Application.bundleIdentifier = bundle; }
	}

	[Fact]
	public void RestoreGrantsABundleOnce()
	{
		IAPManager iap = Init(false);
		Buy(iap, IAPManager.Bundle3, true);
		IAPRestoreButton button = new GameObject("Restore").AddComponent<IAPRestoreButton>();
		Assert.False(button.gameObject.activeSelf);
		// Coins are read before restoring, so the grant can be measured.
		int coins = DataMaskManager.GetDecryptedInt(IAPActions.Coins, 0);

		// The first restore grants the bundle and shows its popup, and the second finds nothing.
		// Coins rise by exactly 50000 across both, so the bundle is granted only once.
		button.OnRestorePurchases();
		PopupConfirmHandler popup = Scene.LastPopup();
		Assert.Equal(("Purchase Restored", "Upgraded Alien Bundle"), (popup.Title, popup.Message));
		Assert.Equal(1, DataMaskManager.GetDecryptedInt(IAPActions.UpgradedBaseAliens, 0));
		popup.OnConfirm();
		button.OnRestorePurchases();
		Assert.Equal("No Purchases Restored", Scene.LastPopup().Title);
		Assert.Equal(coins + 50000, DataMaskManager.GetDecryptedInt(IAPActions.Coins, 0));
		Scene.LastPopup().OnConfirm();
	}

	[Fact]
	public void W00tInitialisesAfterTheDelayedCallAndSellsOnlyWhenPaid()
	{
		IAPManager iap = Init(true);
		// Clearing the flag after Initialize does not change the w00t start already under way,
		// which stays incomplete until 0.02 s of tween time has passed.
		iap.UseW00t = false;
		Assert.False(iap.HasInitialized());
		LeanTween.Advance(0.02f);
		Assert.True(iap.HasInitialized());
		Assert.Equal("₱199.00", iap.GetProductPrice(IAPManager.StoryPack));
		Assert.Equal(new[] { "fail" }, Buy(iap, IAPManager.StoryPack, false));
		Assert.Equal(new[] { "success" }, Buy(iap, IAPManager.StoryPack, true));
	}
}

static class Scene
{
	/// <summary>
	/// Reuses an existing canvas or creates one, so tests work in any order.
	/// </summary>
	public static Transform Canvas() => (GameObject.Find("CanvasTransition") ?? new GameObject("CanvasTransition")).transform;

	public static PopupConfirmHandler LastPopup()
	{
		Transform canvas = Canvas();
		// The last child is the newest popup; callers must already have a popup open.
		return canvas.GetChild(canvas.childCount - 1).gameObject.GetComponent<PopupConfirmHandler>();
	}
}
