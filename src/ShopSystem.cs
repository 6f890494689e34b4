using UnityEngine;

/// <summary>
/// Controller of the Shop Big scene. Its buy list is the scene's PokerIngameShop list; its popups
/// are the convert confirm (with its fail panel) and the convert success.
/// </summary>
public class ShopSystem : MonoBehaviour
{
    public static ShopSystem instance;

    public PokerIngameShop shop;
    public PokerShopConvertConfirm convertConfirm;
    public PokerShopSuccess success;
    public GameObject overlayPopup;

    void Start()
    {
        instance = this;
    }

    void Update()
    {
        // Escape is ignored while loading. An open popup is closed first; only with no popup does
        // Escape leave the shop.
        if (Input.GetKeyDown(KeyCode.Escape) && !GlobalSystem.instance.isLoading)
        {
            if (StaticData.popupState == EnumData.PopupState.on)
            {
                convertConfirm.gameObject.SetActive(false);
                convertConfirm.popFail.SetActive(false);
                success.gameObject.SetActive(false);
                GlobalSystem.instance.CloseAllPopup();
                SetPopUpOverlay(false);
            }
            else
            {
                SceneUtility.BackToPreviousScene();
            }
        }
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
