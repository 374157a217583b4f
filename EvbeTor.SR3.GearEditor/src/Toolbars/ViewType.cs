/*
 * Lists the editor's view kinds as named integers with fixed values.
 */
namespace EvbeTor.SR3.GearEditor.Toolbars
{
    public enum ViewType
    {
        MeleeWeaponView = 0,
        ArmorView = 1,
        /// <summary>
        /// The values are spaced into separate ranges: item views from 0, grouping at 100, root
        /// views from 200.
        /// </summary>
        GroupingView = 100,
        RootArmorView = 200,
        RootMeleeWeaponView = 201
    }
}
