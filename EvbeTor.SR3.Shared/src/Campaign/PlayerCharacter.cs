/*
 * Holds a player character's name, experience, level, active flag and experience penalty, and
 * copies them to and from attributes of an XML element. SaveToXml writes each value as text and
 * LoadFromXml parses the same attribute names back, so the two must keep matching names.
 */
using System;
using System.Xml;

namespace EvbeTor.SR3.Shared.Campaign
{
    public class PlayerCharacter
    {
        private string m_name;
        private int m_experience;
        private int m_level;
        private bool m_active;
        private decimal m_expPenalty;

        /// <summary>
        /// Only the name is set; experience, level and penalty start at zero and Active at false
        /// until assigned or loaded.
        /// </summary>
        public PlayerCharacter(string name)
        {
            Name = name;
        }

        public void SaveToXml(XmlElement node)
        {
            node.SetAttribute("name", Name);
            node.SetAttribute("experience", Experience.ToString());
            node.SetAttribute("active", Active.ToString());
            node.SetAttribute("level", Level.ToString());
            node.SetAttribute("experiencePenalty", ExperiencePenalty.ToString());
        }

        /// <summary>
        /// Properties are assigned in order, so if a parse throws, on a missing attribute's empty
        /// string or bad text, the earlier properties already hold the new values.
        /// </summary>
        public void LoadFromXml(XmlElement node)
        {
            Name = node.GetAttribute("name");
            Experience = Int32.Parse(node.GetAttribute("experience"));
            Active = Boolean.Parse(node.GetAttribute("active"));
            Level = Int32.Parse(node.GetAttribute("level"));
            ExperiencePenalty = Decimal.Parse(node.GetAttribute("experiencePenalty"));
        }

        public string Name { get { return m_name; } set { m_name = value; } }
        public int Experience { get { return m_experience; } set { m_experience = value; } }
        public int Level { get { return m_level; } set { m_level = value; } }
        public bool Active { get { return m_active; } set { m_active = value; } }
        public decimal ExperiencePenalty { get { return m_expPenalty; } set { m_expPenalty = value; } }
    }
}
