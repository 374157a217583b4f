using System;
using System.Xml;

namespace EvbeTor.SR3.Shared.Info
{
    /// <summary>
    /// Provides information on monster HD, its 
    /// range during advancement, and the size of the monster
    /// when advanced by that many HD
    /// </summary>
    public class AdvancementInfo
    {
        private string m_lowHD;
        private string m_highHD;
        private string m_size;

        /// <summary>
        /// The low HD in an HD range
        /// </summary>
        public string LowHD
        {
            get
            {
                return m_lowHD;
            }
        }

        /// <summary>
        /// The high HD in an HD range
        /// </summary>
        public string HighHD
        {
            get
            {
                return m_highHD;
            }
        }

        /// <summary>
        /// The size of the monster when advanced to an HD in the given range
        /// </summary>
        public string Size
        {
            get
            {
                return m_size;
            }
        }

        /// <summary>
        /// Creates a new <c>AdvancementInfo</c> instance, specifying its total
        /// information
        /// </summary>
        /// 
        /// <param name="lowHD">
        /// The low HD in an HD range
        /// </param>
        /// 
        /// <param name="highHD">
        /// The high HD in an HD range
        /// </param>
        /// 
        /// <param name="size">
        /// The size of the monster when advanced to an HD in the given range
        /// </param>
        public AdvancementInfo(string lowHD, string highHD, string size)
        {
            m_lowHD = lowHD;
            m_highHD = highHD;
            m_size = size;
        }

        /// <summary>
        /// Gets a plaintext description of the data in this instance
        /// </summary>
        /// 
        /// <returns>
        /// The plaintext description
        /// </returns>
        public override string ToString()
        {
            string s = "";
            // A high HD of "+" marks an open-ended range: low 7 gives "7 + HD (Large)".
            if (m_highHD.Equals("+"))
                s += m_lowHD + " +";
            else if (!m_lowHD.Equals(m_highHD))
                s += m_lowHD + " - " + m_highHD;
            else
                s += m_lowHD;

            // Size is always appended, even when empty, giving "HD ()".
            s += " HD (" + m_size + ")";
            return s;
        }

        /// <summary>
        /// Gets an HTML description of the data in this instance
        /// </summary>
        /// 
        /// <returns>The HTML description</returns>
        public string ToHTML()
        {
            return this.ToString();
        }

        /// <summary>
        /// Saves the data on this instance in an XML element
        /// </summary>
        /// 
        /// <param name="node">
        /// The element to hold the data
        /// </param>
        /// 
        /// <remarks>
        /// The element should have been created with the chosen SR3 namespace.
        /// </remarks>
        public void ToXml(XmlElement node)
        {
            // All three values are written unconditionally; a null value throws.
            node.SetAttribute("lowHD", m_lowHD);
            node.SetAttribute("highHD", m_highHD);
            node.SetAttribute("size", m_size);
        }

        /// <summary>
        /// Reads data from an existing element into this instance
        /// </summary>
        /// 
        /// <param name="node">
        /// The element that is read
        /// </param>
        /// 
        /// <remarks>
        /// The element should have been created with the chosen SR3 namespage.
        /// Undescribed element attributes are not changed by this method.
        /// </remarks>
        public void FromXml(XmlElement node)
        {
            // Missing attributes read as empty strings, and ToString then treats an empty low and
            // high as a single value.
            m_lowHD = node.GetAttribute("lowHD");
            m_highHD = node.GetAttribute("highHD");
            m_size = node.GetAttribute("size");
        }
    }


}
