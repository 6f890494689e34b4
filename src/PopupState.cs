/*
 * Off is zero, the default; ShopSystem sets StaticData.popupState along with its overlay and
 * checks it on Escape.
 */
namespace EnumData
{
    public enum PopupState
    {
        off,
        on
    }
}
