using System.Xml;

namespace EvbeTor.SR3.Shared.Info
{
    /// <summary>
    /// Provides information on monster alignment and any relevant
    /// chances associated with that alignment
    /// </summary>
    public class AlignmentInfo
    {
        private string m_alignment;
        private string m_chance;

        /// <summary>
        /// A type of monster alignment, such as lawful good, etc.
        /// </summary>
        public string Alignment
        {
            get
            {
                return m_alignment;
            }
        }

        /// <summary>
        /// The chance that the associated alignment is present
        /// </summary>
        public string Chance
        {
            get
            {
                return m_chance;
            }
        }

        /// <summary>
        /// Creates a new <c>AlignmentInfo</c> instance, specifying
        /// its full information
        /// </summary>
        /// 
        /// <param name="alignment">
        /// A type of monster alignment, such as lawful good, etc.
        /// </param>
        /// 
        /// <param name="chance">
        /// The chance that the associated alignment is present
        /// </param>
        public AlignmentInfo(string alignment, string chance)
        {
            m_alignment = alignment;
            m_chance = chance;
        }

        /// <summary>
        /// Gets a plaintext description of the data contained in this instance
        /// </summary>
        /// 
        /// <returns>
        /// The plaintext description
        /// </returns>
        public override string ToString()
        {
            // Chance comes first, so "Usually" and "lawful good" print as "Usually lawful good";
            // an empty chance leaves a leading space.
            return m_chance + " " + m_alignment;
        }

        /// <summary>
        /// Gets an HTML description of the data contained in this instance
        /// </summary>
        /// 
        /// <returns>
        /// The HTML description
        /// </returns>
        public string ToHTML()
        {
            return this.ToString();
        }

        /// <summary>
        /// Saves the data on this instance in an XML element
        /// </summary>
        /// 
        /// <param name="node">
        /// The element that will hold the data
        /// </param>
        /// 
        /// <remarks>
        /// The element should have been created with the chosen SR3 namespace
        /// </remarks>
        public void ToXml(XmlElement node)
        {
            // Both attributes are always written; nothing is removed for empty values.
            node.SetAttribute("alignment", m_alignment);
            node.SetAttribute("chance", m_chance);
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
        /// The element should have been created with the chosen SR3 namespace.
        /// Undescribed element attributes are not changed by this method.
        /// </remarks>
        public void FromXml(XmlElement node)
        {
            // Missing attributes read back as empty strings, not null.
            m_alignment = node.GetAttribute("alignment");
            m_chance = node.GetAttribute("chance");
        }
    }
}
