/*
 * Awake caches the GameObject's UnityArmatureComponent and adds it to the shared WorldClock; the
 * other methods then tint, stop, unclock or disable that armature.
 */
using DragonBones;
using UnityEngine;

// Drives the DragonBones armature on its GameObject
public class DragonBonesSprite : MonoBehaviour
{
    private UnityArmatureComponent _armature;

    private void Awake()
    {
        _armature = gameObject.GetComponent<UnityArmatureComponent>();
        EnableWorldClock(true);
    }

    public void HitFlash(Color color, float duration)
    {
        Color ownColor = _armature.color;
        _armature.color = color;
        // Restores the colour read when the flash began, so a flash started during another one
        // ends on the first flash's tint colour, not on the original.
        LeanTween.delayedCall(gameObject, duration, () => _armature.color = ownColor);
    }

    public void StopAnimation()
    {
        _armature.animation.Stop();
    }

    public void EnableWorldClock(bool isEnabled)
    {
        if (isEnabled)
            WorldClock.clock.Add(_armature);
        else
            WorldClock.clock.Remove(_armature);
    }

    public void ActivateArmature(bool isActive)
    {
        _armature.enabled = isActive;
    }
}
