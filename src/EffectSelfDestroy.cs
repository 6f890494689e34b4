/*
 * Gives an effect object two ways to end: remove it completely, or only deactivate it.
 */
using UnityEngine;
using UnityEngine.UI;

public class EffectSelfDestroy : MonoBehaviour {
    public void SelfDestroy()
    {
        Destroy(this.gameObject);
    }
    public void ActiveFalse()
    {
        this.gameObject.SetActive(false);
    }
}
