/*
 * Sorts spell level XML elements by their lowercased "itemName" attribute; if either argument is
 * not an XmlElement, the pair counts as equal.
 */
using System;
using System.Collections;
using System.Xml;

namespace EvbeTor.SR3.MagicEditor
{
    internal class SpellsLevelInfoComparer : IComparer
    {
        internal SpellsLevelInfoComparer()
        {
        }

        public virtual int Compare( object x, object y )
        {
            if (!(x is System.Xml.XmlElement) || !(y is System.Xml.XmlElement)) return 0;
            System.Xml.XmlElement xel = (System.Xml.XmlElement)x;
            System.Xml.XmlElement yel = (System.Xml.XmlElement)y;
            // A missing attribute reads as an empty string, so such elements sort first.
            return xel.GetAttribute("itemName").ToLower().CompareTo(yel.GetAttribute("itemName").ToLower());
        }
    }
}
