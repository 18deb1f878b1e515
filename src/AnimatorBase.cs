using UnityEngine;

// Shared part of the character animators
public abstract class AnimatorBase : MonoBehaviour
{
    public SpriteRenderer SprRenderer;
    public Animator StateMachine;
    public GameObject PivotObject;

    protected void Awake()
    {
    }

    protected void Start()
    {
    }

    // Tints the sprite with the colour, and puts its own colour back after the duration
    public virtual void HitFlash(Color color, float duration)
    {
        Color ownColor = SprRenderer.color;
        SprRenderer.color = color;
        LeanTween.delayedCall(gameObject, duration, () => SprRenderer.color = ownColor);
    }

    public abstract void Resume(bool willResume);
}
