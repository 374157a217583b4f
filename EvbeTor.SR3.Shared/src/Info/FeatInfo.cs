using System.Xml;
using EvbeTor.SR3.Shared.Util;

namespace EvbeTor.SR3.Shared.Info
{
    /// <summary>
    /// Provides information on a monster feat
    /// </summary>
    public class FeatInfo
    {
        private string m_name; //feat name
        private string m_subInfo1; //sub info, such as which skill/subtype the feat is related to

        /// <summary>
        /// The feat name
        /// </summary>
        public string Name
        {  
            get
            {
                return m_name;
            }
        }

        /// <summary>
        /// Feat sub-information, such as which skill/subtype the feat is related to
        /// </summary>
        public string SubInfo1
        {
            get
            {
                return m_subInfo1;
            }
        }

        /// <summary>
        /// Creates a new <c>FeatInfo</c> instance, specifying its total information
        /// </summary>
        /// 
        /// <param name="name">The feat name</param>
        /// <param name="subInfo1">Sub information related to the name and to the monster</param>
        public FeatInfo(string name, string subInfo1)
        {
            m_name = name;
            m_subInfo1 = subInfo1;
        }

        /// <summary>
        /// Changes the sub-information associated with this feat
        /// </summary>
        /// 
        /// <param name="subInfo1">The sub information</param>
        public void SetSubInfo1(string subInfo1)
        {
            m_subInfo1 = subInfo1;
        }

        /// <summary>
        /// Gets the plaintext output for this feat
        /// </summary>
        /// 
        /// <returns>
        /// The plaintext output
        /// </returns>
        public override string ToString()
        {
            string s = m_name;
            // Throws if sub-information was set to null, although ToXml accepts null.
            if (m_subInfo1.Length > 0)
                s += " (" + m_subInfo1 + ")";

            return s;
        }

        /// <summary>
        /// Saves data on this instance in an existing XML element
        /// </summary>
        /// 
        /// <param name="node">
        /// The element where the data is saved
        /// </param>
        /// 
        /// <remarks>
        /// The element should have created with chosen SR3 namespace
        /// </remarks>
        public void ToXml(XmlElement node)
        {
            node.SetAttribute("name", m_name);
            // The sub-information is written only when non-null and non-empty.
            Utils.SaveConditional(node, "subInfo1", m_subInfo1 != null && m_subInfo1.Length > 0, m_subInfo1);
        }

        /// <summary>
        /// Reads data from an existing XML element and sets the relevant data in this instance
        /// </summary>
        /// 
        /// <param name="node">
        /// The element that is read
        /// </param>
        /// 
        /// <remarks>
        /// The element should have been created with the chosen SR3 namespace.
        /// Undescribed element attributes are not changed by this method.
        /// </remarks>
        public void FromXml(XmlElement node)
        {
            m_name = node.GetAttribute("name");
            // A missing subInfo1 reads as an empty string, which ToString then omits.
            m_subInfo1 = node.GetAttribute("subInfo1");
        }
    }
}
