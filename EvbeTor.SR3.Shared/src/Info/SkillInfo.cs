using System;
using System.Collections;
using System.Xml;
using EvbeTor.SR3.Shared.Tables;

namespace EvbeTor.SR3.Shared.Info
{
    /// <summary>
    /// Contains information on a skill modifier
    /// </summary>
    public class SkillModifierInfo
    {
        private int m_modifier;
        private string m_name;
        private bool m_situational;
        private string m_desc;

        /// <summary>
        /// The skill modifier (can be negative)
        /// </summary>
        public int Modifier
        {
            get
            {
                return m_modifier;
            }
        }

        /// <summary>
        /// The skill modifier's name as it appears in a monster statblock
        /// </summary>
        public string Name
        {
            get
            {
                return m_name;
            }
        }

        /// <summary>
        /// If true, the skill modifier is situational
        /// </summary>
        public bool Situational
        {
            get
            {
                return m_situational;
            }
        }

        /// <summary>
        /// A text description of the skill modifier
        /// </summary>
        public string Description
        {
            get
            {
                return m_desc;
            }
        }

        /// <summary>
        /// Creates a new <c>SkillModifierInfo</c> class, specifying
        /// its total information.
        /// </summary>
        /// 
        /// <param name="situationName">
        /// The skill modifier's name as it appears in a monster statblock.
        /// </param>
        /// 
        /// <param name="modifier">
        /// The skill modifier (can be negative)
        /// </param>
        /// 
        /// <param name="situational">
        /// If true, the skill modifier is situational
        /// </param>
        /// 
        /// <param name="description">
        /// A text description of the skill modifier
        /// </param>
        public SkillModifierInfo(string situationName, int modifier, bool situational, string description)
        {
            m_name = situationName;
            m_modifier = modifier;
            m_situational = situational;
            m_desc = description;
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
            node.SetAttribute("modifier", m_modifier.ToString());
            node.SetAttribute("situational", m_situational.ToString());
            // The description is appended as a text node, so calling this twice on the same
            // element doubles it; callers pass a fresh element.
            node.AppendChild(node.OwnerDocument.CreateTextNode(m_desc));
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
            // int.Parse and bool.Parse throw on missing or malformed values; "situational" must be
            // "True" or "False" in any case.
            m_modifier = int.Parse(node.GetAttribute("modifier"));
            m_situational = bool.Parse(node.GetAttribute("situational"));
            // InnerText joins all descendant text, which here is only the description node.
            m_desc = node.InnerText;
        }

        /// <summary>
        /// Gets a plaintext description of the data in this instance
        /// </summary>
        /// 
        /// <returns>
        /// A plaintext string with the skill modifer data
        /// </returns>
        public override string ToString()
        {
            // The sign is written explicitly so zero shows as "+0"; the tab separates the
            // description for column output.
            string s = Name + " " + ((Modifier < 0 ) ? "-" : "+") + Math.Abs(Modifier) + "\t" + Description;
            return s;
        }
    }

    /// <summary>
    /// Contains information on a monster skill
    /// </summary>
    public class SkillInfo
    {
        private int m_modifier; //skill modifier
        private string m_name; //skill name
        private string m_subSkill; //skill sub-specialization
        private string m_orName; //or skill name, if this exists
        private string m_orSubSkill; //or sub-skill name, if this exists
        private string m_keyAbility; //key ability, in the form of Atributes.Strength, etc.
        private bool m_understandOnly; //only used if this is a language skill, and set if it is only an understand-only skill

        /// <summary>
        /// The skill modifier
        /// </summary>
        public int Modifier
        {
            get
            {
                return m_modifier;
            }
        }

        /// <summary>
        /// The skill name
        /// </summary>
        public string Name
        {
            get
            {
                return m_name;
            }
        }

        /// <summary>
        /// The skill sub-specialization
        /// </summary>
        public string Subskill
        {
            get
            {
                return m_subSkill;
            }
        }

        /// <summary>
        /// The "or" skill name
        /// </summary>
        public string OrName
        {
            get
            {
                return m_orName;
            }
        }

        /// <summary>
        /// The "or" skill subskill
        /// </summary>
        public string OrSubskill
        {
            get
            {
                return m_orSubSkill;
            }
        }

        /// <summary>
        /// The key ability for this skill modifier
        /// </summary>
        public string KeyAbility
        {
            get
            {
                return m_keyAbility;
            }
        }

        /// <summary>
        /// For language skills, true if monster understands but does not speak
        /// </summary>
        public bool UnderstandOnly
        {
            get
            {
                return m_understandOnly;
            }
        }

        /// <summary>
        /// Adds a skill modifier to this skill
        /// </summary>
        /// 
        /// <param name="name">
        /// The skill modifier's name as it appears in a monster statblock
        /// </param>
        /// 
        /// <param name="modifier">
        /// The skill modifier (can be negative)
        /// </param>
        /// 
        /// <param name="situational">
        /// If true, the skill modifier is situational
        /// </param>
        /// 
        /// <param name="description">
        /// A text description of the skill modifier
        /// </param>
        public void AddModifier(string name, int modifier, bool situational, string description)
        {
            AddModifier(new SkillModifierInfo(name, modifier, situational, description));
        }

        /// <summary>
        /// Adds a skill modifier to this skill
        /// </summary>
        /// 
        /// <param name="info">The SkillModifierInfo to add</param>
        public void AddModifier(SkillModifierInfo info)
        {
            // Modifiers are stored as hashtable keys with a dummy value. Keys use reference
            // equality, so duplicates with the same data are allowed, but adding the same instance
            // twice throws. Enumeration order is not insertion order.
            m_sMods.Add(info, 0);
        }

        /// <summary>
        /// The list of skill modifiers associated with this skill
        /// </summary>
        public Hashtable Modifiers
        {
            get
            {
                return m_sMods;
            }
        }

        /// <summary>
        /// SkillModifierInfo does not override GetHashCode or Equals, so the case-insensitive
        /// comparer never applies to these keys.
        /// </summary>
        private Hashtable m_sMods = System.Collections.Specialized.CollectionsUtil.CreateCaseInsensitiveHashtable();
        //stores a list of SkillModifierInfo instances
        //(which are modifiers to this skill)

        /// <summary>
        /// Creates a new <c>SkillInfo</c> instance, specifying its total information
        /// </summary>
        /// 
        /// <param name="skillName">
        /// The skill name
        /// </param>
        /// 
        /// <param name="modifier">
        /// The skill modifier
        /// </param>
        /// 
        /// <param name="subSkill">
        /// The skill sub-specialization
        /// </param>
        public SkillInfo(string skillName, int modifier, string subSkill)
        {
            m_modifier = modifier;
            m_name = skillName;
            m_subSkill = subSkill;
            // Optional parts start empty, not null, because ToString and ToXml call Length on
            // them.
            m_orName = m_orSubSkill = m_keyAbility = "";
        }

        /// <summary>
        /// For language skills, sets monster understanding of that language
        /// </summary>
        /// 
        /// <param name="understandOnly">
        /// If false, monster speaks and understands the language.
        /// If true, monster only understands the language.
        /// </param>
        public void SetLanguageAttributes(bool understandOnly)
        {
            m_understandOnly = understandOnly;
        }

        /// <summary>
        /// Changes the key ability for a given skill
        /// </summary>
        /// 
        /// <param name="keyAbility">
        /// The key ability, in the form of Attributes.Strength, etc.
        /// </param>
        public void ChangeKeyAbility(string keyAbility)
        {
            m_keyAbility = keyAbility;
        }

        /// <summary>
        /// Creates an "or" specification for the given skill
        /// </summary>
        /// 
        /// <param name="skillName">
        /// The "or" skill name
        /// </param>
        /// 
        /// <param name="subSkill">
        /// The "or" skill sub-specialization
        /// </param>
        public void AddOrSkill(string skillName, string subSkill)
        {
            m_orName = skillName;
            m_orSubSkill = subSkill;
        }

        /// <summary>
        /// True if this skill is a language skill
        /// </summary>
        public bool IsLanguage
        {
            get
            {
                // Language is detected only by name, case-insensitively; a language shows its
                // language as the sub-skill.
                return Name.ToLower().Equals("speak language");
            }
        }

        /// <summary>
        /// Outputs a plaintext description of this skill
        /// </summary>
        /// 
        /// <returns>
        /// A plaintext description of this skill
        /// </returns>
        public override string ToString()
        {
            //if this is a language, standard skill behavior changes
            if (IsLanguage)
            {
                // Languages skip modifier, key ability and "or" output entirely.
                if (m_understandOnly)
                    return "Understand " + m_subSkill;
                else
                    return "Speak " + m_subSkill;
            }

            string s = this.Name + " ";
            if (m_subSkill.Length > 0)
                s += "(" + m_subSkill + ") ";

            if (m_keyAbility.Length > 0)
                s += "[" + m_keyAbility + "] ";

            string modString = (Modifier < 0) ? "-" : "+";
            modString += Math.Abs(Modifier);
            s += modString;
            // The brackets are added only when modifiers exist, so a skill with none ends at the
            // signed modifier.
            if (m_sMods.Count > 0)
                s += " (";
            string sMods = "";
            foreach (SkillModifierInfo info in m_sMods.Keys)
            {
                if (sMods.Length > 0)
                    sMods += ", ";
                sMods += (info.Modifier < 0) ? "-" : "+";
                sMods += Math.Abs(info.Modifier);
                sMods += " " + info.Name;

            }

            if (m_sMods.Count > 0)
                s += sMods + ")";

            //or part
            if (m_orName.Length > 0)
            {
                // The "or" alternative reuses the same modifier and modifier list: "Hide +5 or
                // Move Silently +5".
                s += " or " + m_orName + " ";
                if (m_orSubSkill.Length > 0)
                    s += "(" + m_orSubSkill + ") ";
                s += modString;
                if (m_sMods.Count > 0)
                    s += " (" + sMods + ")";

            }
            // Trim removes the trailing space left when the skill has no modifier text after a
            // sub-part.
            return s.Trim();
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

            if (m_subSkill.Length > 0)
                node.SetAttribute("subSkill", m_subSkill);
            else
                node.RemoveAttribute("subSkill");

            node.SetAttribute("modifier", m_modifier.ToString());

            if (m_orName.Length > 0)
                node.SetAttribute("orName", m_orName);
            else
                node.RemoveAttribute("orName");


            if (m_orSubSkill.Length > 0)
                node.SetAttribute("orSubSkill", m_orSubSkill);
            else
                node.RemoveAttribute("orSubSkill");

            if (m_keyAbility.Length > 0)
                node.SetAttribute("keyAbility", m_keyAbility);
            else
                node.RemoveAttribute("keyAbility");

            // understandOnly is saved only for languages, so any value on other skills is lost.
            if (IsLanguage)
            {
                node.SetAttribute("understandOnly", m_understandOnly.ToString());
            }
            else
            {
                node.RemoveAttribute("understandOnly");
            }

            // Every child node is cleared before modifiers are written, so repeated saves do not
            // pile up SkillModifier elements.
            while (node.ChildNodes.Count > 0)
                node.RemoveChild(node.ChildNodes[0]);

            foreach (SkillModifierInfo info in m_sMods.Keys)
            {
                // Child elements need the SR3 prefix and namespace, or the prefixed XPath in
                // FromXml will not find them.
                XmlElement mod = node.OwnerDocument.CreateElement(TableHelpers.SR3Prefix, "SkillModifier", TableHelpers.SR3Namespace);
                node.AppendChild(mod);
                info.ToXml(mod);
            }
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
            m_subSkill = node.GetAttribute("subSkill");
            m_orName = node.GetAttribute("orName");
            m_orSubSkill = node.GetAttribute("orSubSkill");
            m_keyAbility = node.GetAttribute("keyAbility");

            m_modifier = int.Parse(node.GetAttribute("modifier"));
            // Case-insensitive compare against "true", so a missing attribute loads as false
            // instead of throwing.
            m_understandOnly = node.GetAttribute("understandOnly").ToLower().Equals(true.ToString().ToLower());
            // Old modifiers are cleared first so loading replaces the list rather than merging.
            m_sMods.Clear();

            // Only direct SkillModifier children in the SR3 namespace are read, through the shared
            // namespace manager.
            System.Xml.XmlNodeList lst = node.SelectNodes("./"
                + EvbeTor.SR3.Shared.Tables.TableHelpers.SR3Prefix + ":SkillModifier",
                EvbeTor.SR3.Shared.Tables.TableHelpers.NSManager);

            foreach (System.Xml.XmlElement child in lst)
            {
                var skillMod = new SkillModifierInfo("", 0, false, "");
                skillMod.FromXml(child);
                m_sMods.Add(skillMod, 0);
            }
        }
    }
}
