/*
 * Upgrade handler that adds no behaviour to the base UpgradeHandler.
 */
namespace SydaTia.Game
{
    public class OfflineProductiveHandler : UpgradeHandler
    {
        public OfflineProductiveHandler() { }
    }
}
