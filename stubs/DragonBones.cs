// Stand-in for the DragonBones runtime: armature, animation, and a world clock that advances it.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
	public class Animation
	{
		public bool isPlaying;
		public float time;

		/// <summary>
		/// The name is ignored here, whereas DragonBones plays the named animation; this stub only
		/// marks playback as running from time zero.
		/// </summary>
		public void Play(string animationName) => (isPlaying, time) = (true, 0f);

		public void Stop() => isPlaying = false;
	}

	public class UnityArmatureComponent : MonoBehaviour
	{
		public readonly Animation animation = new();
		public Color color = Color.white;
	}

	public class WorldClock
	{
		public static readonly WorldClock clock = new();
		private readonly HashSet<UnityArmatureComponent> _armatures = new();

		public void Add(UnityArmatureComponent armature) => _armatures.Add(armature);

		public void Remove(UnityArmatureComponent armature) => _armatures.Remove(armature);

		public void AdvanceTime(float passedTime)
		{
			foreach (UnityArmatureComponent armature in _armatures)
				if (armature.enabled && armature.animation.isPlaying) armature.animation.time += passedTime;
		}
	}
}
