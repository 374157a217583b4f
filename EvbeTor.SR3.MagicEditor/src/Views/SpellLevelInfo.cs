/*
 * Holds one spell level entry: a type, an item name, a level, an optional class element and
 * optional notes. The constructor sets the first four, and the notes are set through their
 * property. ToXml and FromXml use the same attribute names, so an entry can be written out and
 * read back; the type is stored as its integer value.
 */
using System;
using System.Xml;

namespace EvbeTor.SR3.MagicEditor.Views
{
    public class SpellLevelInfo
    {
        private SpellLevelInfoType m_type;
        private string m_itemName;
        private int m_level;
        private string m_classElement;
        private string m_notes;

        public SpellLevelInfoType Type
        {
            get { return m_type; }
        }
        public string ItemName
        {
            get { return m_itemName; }
        }
        public int Level
        {
            get { return m_level; }
        }
        public string ClassElement
        {
            get { return m_classElement; }
        }
        public string Notes
        {
            get { return m_notes; }
            set { m_notes = value; }
        }

        public SpellLevelInfo(SpellLevelInfoType type, string itemName, int level, string classElement)
        {
            m_type = type;
            m_itemName = itemName;
            m_level = level;
            m_classElement = classElement;
        }
        public override string ToString()
        {
            // Two spaces separate name and level, for example "Sight  2 (Fire) (note)".
            string retVal = m_itemName + "  " + m_level;
            if (m_classElement != null && m_classElement.Length > 0) retVal += " (" + m_classElement + ")";
            if (m_notes != null && m_notes.Length > 0) retVal += " (" + m_notes + ")";
            return retVal;
        }
        public string ToHTML()
        {
            return ToString();
        }
        public void ToXml(System.Xml.XmlElement node)
        {
            node.SetAttribute("type", ((int)m_type).ToString());
            node.SetAttribute("itemName", m_itemName);
            node.SetAttribute("level", m_level.ToString());
            // Removing the attribute, rather than skipping it, stops a reused node from keeping an
            // older value.
            if (m_classElement != null && m_classElement.Length > 0)
            {
                node.SetAttribute("classElement", m_classElement);
            }
            else
            {
                node.RemoveAttribute("classElement");
            }
            if (m_notes != null && m_notes.Length > 0)
            {
                node.SetAttribute("notes", m_notes);
            }
            else
            {
                node.RemoveAttribute("notes");
            }
        }
        public void FromXml(System.Xml.XmlElement node)
        {
            // int.Parse throws if "type" or "level" is missing or not numeric. A missing
            // classElement or notes attribute reads as an empty string, which ToString and ToXml
            // treat the same as null.
            m_type = (SpellLevelInfoType)int.Parse(node.GetAttribute("type"));
            m_itemName = node.GetAttribute("itemName");
            m_level = int.Parse(node.GetAttribute("level"));
            m_classElement = node.GetAttribute("classElement");
            m_notes = node.GetAttribute("notes");
        }
    }
}
