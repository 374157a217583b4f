namespace EvbeTor.SR3.Shared.Info
{
    /// <summary>
    /// Contains information on a piece of SR3 armor
    /// </summary>
    public class ArmorInfo : GearInfo
    {
        /// <summary>
        /// Internal so instances are only built inside this assembly; all state and behaviour come
        /// from GearInfo.
        /// </summary>
        internal ArmorInfo(string name, string book, string gearType, string size, int count)
            : base(name, book, gearType, size, count)
        {
        }
    }
}
