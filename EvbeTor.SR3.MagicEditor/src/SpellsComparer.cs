/*
 * Sorts spell XML elements. Each element's sort name is the lowercased "name" attribute of its
 * grandparent element. When the comparer is built with useElements true, the "classElement"
 * attribute is compared first. If either argument is not an XmlElement, the pair counts as equal.
 */
using System;
using System.Collections;
using System.Xml;

namespace EvbeTor.SR3.MagicEditor
{
    internal class SpellsComparer : IComparer
    {
        private bool m_useElements = false;
        internal SpellsComparer(bool useElements)
        {
            m_useElements = useElements;
        }

        public virtual int Compare( object x, object y )
        {
            if (!(x is System.Xml.XmlElement) || !(y is System.Xml.XmlElement)) return 0;
            System.Xml.XmlElement xel = (System.Xml.XmlElement)x;
            System.Xml.XmlElement yel = (System.Xml.XmlElement)y;
            // The cast assumes the grandparent is an XmlElement; another node type throws
            // InvalidCastException.
            string xname = ((System.Xml.XmlElement)xel.ParentNode.ParentNode).GetAttribute("name").ToLower();
            string yname = ((System.Xml.XmlElement)yel.ParentNode.ParentNode).GetAttribute("name").ToLower();
            if (m_useElements)
            {
                string xClassElement = xel.GetAttribute("classElement").ToLower();
                string yClassElement = yel.GetAttribute("classElement").ToLower();
                // Elements with a class element sort before those without, and "all" sorts before
                // any other value. Other values sort alphabetically, so "all" < "fire" < (none);
                // when the class elements are equal, the names decide.
                if (xClassElement != null && xClassElement.Length > 0)
                {
                    if (yClassElement != null && yClassElement.Length > 0) 
                    {
                        if (xClassElement.Equals("all") && !yClassElement.Equals("all")) return -1;
                        else if (yClassElement.Equals("all") && !xClassElement.Equals("all")) return 1;
                        else if (!yClassElement.Equals(xClassElement)) return xClassElement.CompareTo(yClassElement);
                    }
                    else
                    {
                        return -1;
                    }
                }
                else if (yClassElement != null && yClassElement.Length > 0)
                {
                    return 1;
                }
            }
            return xname.CompareTo(yname);
        }
    }
}
