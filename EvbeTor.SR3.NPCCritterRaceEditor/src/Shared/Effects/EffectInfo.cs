/*
 * Holds one creature effect (a kind, two sub-values, a signed amount, an activation flag, a
 * description and an animal-form flag), turns it into a display line, and stores it as attributes
 * on an XML element. ToXml and FromXml use the same attribute names. The XmlElement constructor
 * fills every field through FromXml.
 */
using System;
using System.Xml;
using EvbeTor.SR3.Shared.Util;

namespace EvbeTor.SR3.Shared.Effects
{
    public class EffectInfo
    {
        private string m_effect;
        private string m_effectSub1;
        private string m_effectSub2;
        private int m_amount;
        private bool m_activated;
        private string m_desc;
        /// <summary>
        /// This is the only field with a setter; the value constructor leaves it false, so it
        /// changes only through the property or FromXml.
        /// </summary>
        private bool m_animalFormOnly = false;

        public string Effect { get { return m_effect; } }
        public string EffectSub1 { get { return m_effectSub1; } }
        public string EffectSub2 { get { return m_effectSub2; } }
        public int Amount { get { return m_amount; } }
        public bool Activated { get { return m_activated; } }
        public string Description { get { return m_desc; } }
        public bool AnimalFormOnly { get { return m_animalFormOnly; } set { m_animalFormOnly = value; } }

        public EffectInfo(string effect, string effectSub1, string effectSub2, int amount, bool activated, string description)
        {
            m_effect = effect;
            m_effectSub1 = effectSub1;
            m_effectSub2 = effectSub2;
            m_amount = amount;
            m_activated = activated;
            m_desc = description;
        }

        /// <summary>
        /// Any exception from FromXml, such as a missing or non-integer amount, escapes from this
        /// constructor.
        /// </summary>
        public EffectInfo(XmlElement node)
        {
            FromXml(node);
        }

        public override string ToString()
        {
            string tempResult = "";

            // Matching is exact and case-sensitive, and an unknown effect leaves the text empty.
            // The sign is chosen explicitly, so an amount of -2 gives "Reach: -2" and zero gives
            // "Reach: +0".
            if (m_effect.Equals("reach"))
                tempResult = "Reach: " + (m_amount < 0 ? "-" : "+") + Math.Abs(m_amount);
            else if (m_effect.Equals("vision"))
                tempResult = "Vision: " + m_effectSub1;
            else if (m_effect.Equals("dermal"))
                tempResult = "Dermal Armor: " + (m_amount < 0 ? "-" : "+") + Math.Abs(m_amount) + " Body";
            else if (m_effect.Equals("resistance"))
                tempResult = "Resistance: (" + (m_amount < 0 ? "-" : "+") + Math.Abs(m_amount) + " " + m_effectSub1 + ") to " + m_effectSub2;
            else if (m_effect.Equals("rangedAttackTargetModifier"))
                tempResult = "Ranged Attack Target Modifier: " + (m_amount < 0 ? "-" : "+") + Math.Abs(m_amount);
            else if (m_effect.Equals("animalEmpathy"))
                tempResult = "Animal Empathy: " + (m_amount < 0 ? "-" : "+") + Math.Abs(m_amount); 
            else if (m_effect.Equals("allergy"))
                tempResult = "Allergy: " + m_effectSub1 + " allergy to " + m_effectSub2;
            else if (m_effect.Equals("regeneration"))
                tempResult = "Regeneration";
            else if (m_effect.Equals("vulnerability"))
                tempResult = "Vulnerability: " + m_effectSub1;
            else if (m_effect.Equals("enhancedSense"))
                tempResult = "Enhanced Sense: " + m_effectSub1 + " (" + (m_amount < 0 ? "-" : "+") + Math.Abs(m_amount) + " modifier to Perception Test target numbers)";
                
            // The description is added after the effect text, for example "Regeneration (" +
            // description + ")".
            if (m_activated)
                tempResult += " (" + m_desc + ")";

            // The prefix is applied last, so it also wraps any description that was added.
            if (m_animalFormOnly == true)
                tempResult = "Animal Form Only: " + tempResult;

            return tempResult;
        }

        public void ToXml(XmlElement node)
        {
            node.SetAttribute("effect", m_effect);
            // For a null or empty sub-value, SaveConditional is called with a false condition.
            Utils.SaveConditional(node, "effectSub1", m_effectSub1 != null && m_effectSub1.Length > 0, m_effectSub1);
            Utils.SaveConditional(node, "effectSub2", m_effectSub2 != null && m_effectSub2.Length > 0, m_effectSub2);
            node.SetAttribute("amount", m_amount.ToString());
            // bool.ToString writes "True" or "False", and FromXml compares this
            // case-insensitively.
            node.SetAttribute("activated", m_activated.ToString());
            Utils.SaveConditional(node, "description", m_desc != null && m_desc.Length > 0, m_desc);
            Utils.SaveBoolean(node, "animalFormOnly", m_animalFormOnly);
        }

        public void FromXml(XmlElement node)
        {
            m_effect = node.GetAttribute("effect");
            // GetAttribute returns an empty string for an absent attribute, so optional fields
            // come back as "" rather than null.
            m_effectSub1 = node.GetAttribute("effectSub1");
            m_effectSub2 = node.GetAttribute("effectSub2");
            // The amount must be present: an empty string makes int.Parse throw a FormatException.
            m_amount = int.Parse(node.GetAttribute("amount"));
            // The value is lower-cased and compared with "true", so a missing attribute or any
            // other value gives false.
            m_activated = node.GetAttribute("activated").ToLower().Equals(true.ToString().ToLower());
            m_desc = node.GetAttribute("description");
            m_animalFormOnly = node.GetAttribute("animalFormOnly").ToLower().Equals(true.ToString().ToLower());
        }
    }
}
