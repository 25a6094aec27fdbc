/*
 * Panel identifiers passed to the UI manager, such as GiftPanel, which opens after a purchase.
 */
namespace SydaTia.Game
{
    public enum UIID
    {
        LogoPanel = 0,
        HomePanel = 1,
        GearUpgradePanel = 2,
        BonusPanel = 3,
        RatePanel = 4,
        BackPanel = 5,
        GiftPanel = 6,
        WorldUIPanel = 7,
    }
}
