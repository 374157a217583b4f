using System;
using System.Xml;

namespace EvbeTor.SR3.Shared.Info
{
    /// <summary>
    /// Provides information on a piece of SR3 weapon gear
    /// </summary>
    public class WeaponInfo : GearInfo
    {
        /// <summary>
        /// Internal constructor, so weapons are built only inside this assembly.
        /// </summary>
        internal WeaponInfo(string name, string book, string gearType, string size, int count)
            : base(name, book, gearType, size, count)
        {
        }   


        /// <summary>
        /// Adjusts the gear damage to compensate for different gear "size"
        /// (example: a tiny dagger is not the same as a medium-sized dagger, in terms of damage)
        /// </summary>
        /// 
        /// <param name="tables">
        /// The document that holds the tables under which the "size adjustment" table figures
        /// </param>
        /// 
        /// <param name="size">
        /// The new "size".
        /// </param>
        /// 
        /// <remarks>
        /// As a result of this method, <c>GearInfo.Damage</c> and 
        /// <c>GearInfo.Special</c> (when assigned new damage) properties 
        /// are both changed.
        /// </remarks>
        public override void AdjustForSize(XmlDocument tables, string size)
        {
            XmlElement item = Gear.FindGearItem(Name, Book, GearType);
            // Items not found in the gear data, or with no size, skip the table lookup and go
            // straight to the base adjustment.
            string itemSize = item != null ? item.GetAttribute("size") : "";
            if (itemSize.Length > 0)
            {
                int change = 0;

                // Table title is built from the gear type, such as a type followed by "Size
                // Adjustment".
                XmlElement table = EvbeTor.SR3.Shared.Tables.TableHelpers.FindTableData(tables, "Player's Handbook",
                    GearType + " Size Adjustment");

                if (table != null)
                {

                    XmlElement originalRow = EvbeTor.SR3.Shared.Tables.TableHelpers.
                        FindTableRow(table, "Size", itemSize);

                    XmlElement newRow = EvbeTor.SR3.Shared.Tables.TableHelpers.FindTableRow(table, "Size", size);

                    if (originalRow != null && newRow != null)
                    {
                        //New Order - Original Order
                        change = Int32.Parse(newRow.GetAttribute("order")) - Int32.Parse(originalRow.GetAttribute("order"));
                    }
                }

                if (change != 0)
                {
                    table = EvbeTor.SR3.Shared.Tables.TableHelpers.FindTableData(tables, "Monster Manual", "Damage Increases");


                }

            }

            // Always runs, whether or not a size step was found.
            base.AdjustForSize(tables, size);
        }
    }
}
