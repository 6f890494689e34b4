using UnityEngine;

/// <summary>
/// Controller of the Shop Big scene. Its buy list is the scene's PokerIngameShop list.
/// </summary>
public class ShopSystem : MonoBehaviour
{
    public static ShopSystem instance;

    public PokerIngameShop shop;
    public GameObject overlayPopup;

    void Start()
    {
        instance = this;
    }

    /// <summary>
    /// Rebuilds the buy list, e.g. when the purchase delay starts or ends.
    /// </summary>
    public void CreateListShop()
    {
        shop.CreateListShop();
    }

    /// <summary>
    /// Shows or hides the popup overlay and keeps StaticData.popupState in step.
    /// </summary>
    public void SetPopUpOverlay(bool isPopUpActive)
    {
        overlayPopup.SetActive(isPopUpActive);

        if (isPopUpActive)
        {
            StaticData.popupState = EnumData.PopupState.on;
        }
        else
        {
            StaticData.popupState = EnumData.PopupState.off;
        }
    }
}
