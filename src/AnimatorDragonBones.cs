/*
 * Drives a DragonBones character through the shared animator base: Start caches the
 * SpriteRenderer, Animator and DragonBonesSprite on this object, and the overrides forward hit
 * flashes and pause or resume to that sprite.
 */
using UnityEngine;

// Handler for DragonBones Sprite animator
public class AnimatorDragonBones : AnimatorBase
{
    public DragonBonesSprite DBSprite;

    private void Awake()
    {
        base.Awake();
    }

    private void Start()
    {
        base.Start();

        SprRenderer = gameObject.GetComponent<SpriteRenderer>();
        StateMachine = gameObject.GetComponent<Animator>();

        PivotObject = gameObject;

        DBSprite = gameObject.GetComponent<DragonBonesSprite>();
    }

    public override void HitFlash(Color color, float duration)
    {
        DBSprite.HitFlash(color, duration);
    }

    public override void Resume(bool willResume)
    {
        StateMachine.enabled = willResume;
        if (!willResume)
        {
            // Only pausing stops the current animation; resuming does not restart it here.
            DBSprite.StopAnimation();
        }
        DBSprite.EnableWorldClock(willResume);
        DBSprite.ActivateArmature(willResume);        
    }
}
