/*
 * Taunt variant that skips the base move: Init plays the sound and spawns two child effects from
 * prefabs, one at currentPosition and one at destinationPosition, each given the same callback.
 */
using UnityEngine;

public class AnimEffectEmotSpecialTaunt : AnimEffectEmot
{
  public GameObject prefabTaunt;
  public GameObject prefabTaunted;
  private GameObject taunt;
  private GameObject taunted;

  public override void Init(EffectEmotData data)
  {
    effectData = data;

    if (chipSound != null)
    {
      GlobalSystem.instance.playSoundSpesific(chipSound);
    }

    CreateTaunt();
    CreateTaunted();
  }

  private void CreateTaunt()
  {
    taunt = Instantiate(prefabTaunt);
    taunt.transform.SetParent(gameObject.transform);
    // localPosition is used, so the data positions are taken relative to this object rather than
    // in world space.
    taunt.transform.localPosition = effectData.currentPosition;
    taunt.GetComponent<AnimEffectEmot>().ssAnim.Init(effectData.callback);
  }

  private void CreateTaunted()
  {
    taunted = Instantiate(prefabTaunted);
    taunted.transform.SetParent(gameObject.transform);
    taunted.transform.localPosition = effectData.destinationPosition;
    // Both children receive effectData.callback, so it is handed to two separate animations.
    taunted.GetComponent<AnimEffectEmot>().ssAnim.Init(effectData.callback);
  }
}
