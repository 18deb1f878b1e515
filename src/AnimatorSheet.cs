/*
 * Sprite-sheet animator: Start caches the SpriteRenderer and Animator on this object, and pausing
 * or resuming only toggles the Animator component.
 */
using UnityEngine;

// Handler for Sprite Sheet animator
public class AnimatorSheet : AnimatorBase
{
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
    }

    public override void Resume(bool willResume)
    {
        StateMachine.enabled = willResume;
    }

}
