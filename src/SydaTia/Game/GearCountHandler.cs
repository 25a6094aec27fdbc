/*
 * Gear-count upgrade that appends a new GearInfo to the player data on each accepted purchase.
 */
using Qarth;

namespace SydaTia.Game
{
    public class GearCountHandler : IntUpgradeHandler
    {
        public GearCountHandler() { }

        public override void InitAsNewPlayer()
        {
            // New players start with two gears, numbered 1 and 2.
            for (int i = 0; i < 2; ++i)
            {
                AddNewGear();
            }
        }

        public void AddNewGear()
        {
            // Numbers are one-based from the current list size, so with two gears the next one
            // gets 3.
            DataClassHandler<PlayerInfo>.data.AddGearInfo(new GearInfo(DataClassHandler<PlayerInfo>.data.GetGearInfoList().Count + 1));
        }

        protected override bool OnProcessClickAction()
        {
            AddNewGear();
            return true;
        }
    }
}
