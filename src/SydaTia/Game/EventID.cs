/*
 * Identifiers for game events sent through the event system, covering language, gold, levels,
 * gear, pause, camera size and gear-panel changes.
 */
namespace SydaTia.Game
{
    public enum EventID
    {
        OnLanguageTableSwitchFinish = 0,
        OnGoldCountUpdate = 1,
        OnPlayerLevelUp = 2,
        OnItemLevelUp = 3,
        OnGearCountUpdate = 4,
        PasueGame = 5,
        ResumeGame = 6,
        OnOpenGearUpgradePanel = 7,
        OnCloseGearUpgradePanel = 8,
        OnCameraSizeUpdate = 9,
        OnCancleGearUpgrade = 10,
    }
}
