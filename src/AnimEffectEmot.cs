/*
 * Plays an emote effect: Init stores the data, plays the optional chip sound, places the object at
 * currentPosition, starts the spritesheet (or enables the animator) and tweens toward
 * destinationPosition over speedMoveToDestination seconds. The data's callback is owned by the
 * spritesheet when one exists, otherwise by the sequence completion.
 */
using UnityEngine;
using DG.Tweening;

public class AnimEffectEmot : MonoBehaviour
{
  public SingleSpritesheetAnimation ssAnim;
  public Animator animContainer;
  public AudioClip chipSound;

  protected EffectEmotData effectData;
  protected Transform thisTransform;
  protected float speedMoveToDestination = 0.5f;

  public virtual void Init(EffectEmotData data = null)
  {
    effectData = data;

    if (chipSound != null)
    {
      GlobalSystem.instance.playSoundSpesific(chipSound);
    }

    thisTransform = gameObject.transform;
    thisTransform.position = effectData.currentPosition;

    if (ssAnim != null)
    {
      ssAnim.Init(data.callback);
    }

    if (animContainer != null)
    {
      animContainer.enabled = true;
    }

    DOTween.Init();
    AnimationSequence();
  }

  private void AnimationSequence()
  {
    // The sequence holds only a callback, so it completes as soon as the move tweens are started,
    // not when they finish.
    Sequence sequence = DOTween.Sequence();
    sequence.AppendCallback(MoveFromPlayerToDestination)
      .OnComplete(() => CallbackFinish());
  }

  private void MoveFromPlayerToDestination()
  {
    // X and Y are tweened separately with equal duration, so both arrive together and z stays
    // unchanged.
    thisTransform.DOMoveX(effectData.destinationPosition.x,speedMoveToDestination);
    thisTransform.DOMoveY(effectData.destinationPosition.y,speedMoveToDestination);
  }

  private void CallbackFinish()
  {
    // With ssAnim present the callback was already passed to ssAnim.Init, so it is called here
    // only otherwise, avoiding a second call.
    if (ssAnim == null)
    {
      effectData.callback();
    }
  }
}
