// Plays the engine's part (scene, components, time) and drives each feature once; `-- w00t` buys through w00t.
using System;
using DragonBones;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Moves the LeanTween timeline and the DragonBones world clock forward by the same number of
	/// seconds, so tweened colour flashes and armature animation see the same passage of time.
	/// </summary>
	static void Step(float seconds)
	{
		LeanTween.Advance(seconds);
		WorldClock.clock.AdvanceTime(seconds);
	}

	/// <summary>
	/// Treats the first child of CanvasTransition as the current popup and prints its title and
	/// message; it returns null when the canvas is empty, so callers that chain a member onto the
	/// result expect a popup to be open.
	/// </summary>
	static PopupConfirmHandler PrintPopups()
	{
		Transform canvas = GameObject.Find("CanvasTransition").transform;
		if (canvas.childCount == 0) { Console.WriteLine("no popup"); return null; }
		PopupConfirmHandler popup = canvas.GetChild(0).gameObject.GetComponent<PopupConfirmHandler>();
		Console.WriteLine("popup: " + popup.Title + " / " + popup.Message);
		return popup;
	}

	public static void Main(string[] args)
	{
		// Must exist before any call that opens a popup, because PrintPopups finds it by this
		// exact name.
		new GameObject("CanvasTransition");

		GameObject sheet = new GameObject("SheetCharacter");
		sheet.AddComponent<SpriteRenderer>();
		sheet.AddComponent<Animator>();
		AnimatorSheet sheetAnimator = sheet.AddComponent<AnimatorSheet>();
		// The colour is printed before any time passes, while the 0.1-second flash is still on;
		// the 0.1-second Step that follows lets it run out.
		sheetAnimator.HitFlash(new Color(1f, 0f, 0f), 0.1f);
		Console.WriteLine("sheet flash: " + sheetAnimator.SprRenderer.color);
		Step(0.1f);
		sheetAnimator.Resume(false);
		Console.WriteLine("sheet after: " + sheetAnimator.SprRenderer.color + ", paused animator on: " + sheetAnimator.StateMachine.enabled);

		GameObject bones = new GameObject("BonesCharacter");
		bones.AddComponent<Animator>();
		UnityArmatureComponent armature = bones.AddComponent<UnityArmatureComponent>();
		bones.AddComponent<DragonBonesSprite>();
		AnimatorDragonBones bonesAnimator = bones.AddComponent<AnimatorDragonBones>();
		// The armature is playing before it is paused, and the extra Step after Resume(false)
		// shows whether the paused animation time still moves.
		armature.animation.Play("idle");
		bonesAnimator.HitFlash(new Color(1f, 0f, 0f), 0.1f);
		Console.WriteLine("bones flash: " + armature.color);
		Step(0.1f);
		bonesAnimator.Resume(false);
		Step(0.1f);
		Console.WriteLine("bones after: " + armature.color + ", paused at " + armature.animation.time + "s, armature on: " + armature.enabled);
		bonesAnimator.Resume(true);
		Console.WriteLine("bones resumed, armature on: " + armature.enabled + ", playing: " + armature.animation.isPlaying);

		GamesServicesManager games = GamesServicesManager.Instance;
		games.Initialize();
		games.TryAuthenticate();
		// Authentication comes before SyncAchievements because syncing while signed out leaves the
		// remote steps at 0.
		AchievementManager.Instance.GetAchievements()[AchievementManager.ACHIEVEMENT_ELIMINATE].progress = 12;
		games.SyncAchievements();
		games.OpenNativeAchievements();
		// Signed in, this opens the sign-out popup, which is confirmed; the next call signs back
		// in without a popup, so the following PrintPopups should report none.
		games.DynamicSignIn();
		PrintPopups().OnConfirm();
		games.DynamicSignIn();
		PrintPopups();

		IAPManager iap = IAPManager.Instance;
		// Only an exact first argument "w00t" selects the w00t store; otherwise the Unity
		// purchasing path is used.
		iap.UseW00t = args.Length > 0 && args[0] == "w00t";
		iap.Initialize();
		// The w00t path finishes initialising on a delayed call and needs 0.02 seconds of tween
		// time.
		Step(0.02f);
		string id = IAPManager.StoryPack;
		Console.WriteLine("IAP initialized: " + iap.HasInitialized() + ", " + iap.GetProductTitle(id) + " / " + iap.GetProductDescription(id) + " / " + iap.GetProductPrice(id));
		iap.OnPurchaseClicked(id, () => Console.WriteLine("purchase: success"), () => Console.WriteLine("purchase: failed"));
		// A new restore button starts inactive, which is the state printed here.
		IAPRestoreButton restoreButton = new GameObject("RestoreButton").AddComponent<IAPRestoreButton>();
		Console.WriteLine("restore button shown: " + restoreButton.gameObject.activeSelf);
		restoreButton.OnRestorePurchases();
		PrintPopups();
	}
}
