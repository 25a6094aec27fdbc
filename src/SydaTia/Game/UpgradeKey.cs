/*
 * String keys naming upgrade entries; StoneControl passes StoneProduction and StarPrice to
 * GetHandlerByKey to fetch its handlers.
 */
namespace SydaTia.Game
{
    public class UpgradeKey
    {
        public const string SuperMode = "SuperMode";
        public const string WaveMode = "WaveMode";
        public const string DoublePriceMode = "DoublePriceMode";
        public const string GearCount = "GearCount";
        public const string ToothCount = "ToothCount";
        public const string StoneProduction = "StoneProduction";
        public const string RotateSpeed = "RotateSpeed";
        public const string StarPrice = "StarPrice";
        public const string Gravity = "Gravity";
        public const string TransportSpeed = "TransportSpeed";
    }
}
