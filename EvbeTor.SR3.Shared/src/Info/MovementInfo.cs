using System;
using System.Xml;

namespace EvbeTor.SR3.Shared.Info
{
    /// <summary>
    /// Provides information on a "movement mode"
    /// </summary>
    public class MovementInfo
    {
        private string m_movement;
        private decimal m_speed;
        private string m_flyAbility;
        private string m_desc;

        /// <summary>
        /// The movement type, such as fly, walk, swim, etc.
        /// </summary>
        public string Movement
        {
            get
            {
                return m_movement;
            }
        }

        /// <summary>
        /// The speed of the given movement type
        /// </summary>
        public decimal Speed
        {
            get
            {
                return m_speed;
            }
        }

        /// <summary>
        /// The fly ability
        /// </summary>
        public string FlyAbility
        {
            get
            {
                return m_flyAbility;
            }
        }

        /// <summary>
        /// A text description that further elaborates on the movement
        /// </summary>
        public string Description
        {
            get
            {
                return m_desc;
            }
        }

        /// <summary>
        /// Creates a new <c>MovementInfo</c> instance, specifying its full information
        /// </summary>
        /// 
        /// <param name="type">
        /// The type of movement, such as fly, swim, etc.
        /// </param>
        /// 
        /// <param name="speed">
        /// The speed of the given movement type
        /// </param>
        /// 
        /// <param name="flyAbility">
        /// The fly ability
        /// </param>
        /// 
        /// <param name="description">
        /// A text description that further elaborates on the movement
        /// </param>
        /// 
        /// <remarks>
        /// Fly ability is ignored if the movement type is not fly
        /// </remarks>
        public MovementInfo(string type, decimal speed, string flyAbility, string description)
        {
            m_movement = type;
            m_speed = speed;
            m_flyAbility = type.ToLower().Equals("fly") ? flyAbility : "";
            m_desc = description;
        }

        /// <summary>
        /// Generates an HTML description of the data in this instance
        /// </summary>
        /// 
        /// <returns>
        /// An HTML string
        /// </returns>
        public string ToHTML()
        {
            return this.ToString();
        }

        /// <summary>
        /// Generates a plaintext description of the data in this instance
        /// </summary>
        /// 
        /// <returns>
        /// A plaintext string
        /// </returns>
        public override string ToString()
        {
            string s = "";
            // Walk is the default mode, so its name is left out: walk 30 gives "30 ft.", swim 20
            // gives "swim 20 ft.".
            if (!m_movement.ToLower().Equals("walk"))
                s = m_movement + " ";

            s += m_speed + " ft.";
            // Fly ability is only kept for the fly mode (by the constructor and FromXml), so it
            // is printed for fly alone. Null fields throw here.
            if (m_flyAbility.Length > 0)
                s += " (" + m_flyAbility + ")";

            if (m_desc.Length > 0)
                s += " (" + m_desc + ")";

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
            node.SetAttribute("movement", m_movement);
            // Uses the current culture, matching decimal.Parse in FromXml; a file moved between
            // cultures with different decimal separators may not read back.
            node.SetAttribute("speed", m_speed.ToString());
            // Empty values remove the attribute, so reusing an element never leaves a stale value
            // behind.
            if (m_flyAbility.Length > 0)
                node.SetAttribute("flyAbility", m_flyAbility);
            else
                node.RemoveAttribute("flyAbility");

            if (m_desc.Length > 0)
                node.SetAttribute("description", m_desc);
            else
                node.RemoveAttribute("description");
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
            m_movement = node.GetAttribute("movement");
            // Throws if speed is missing or not a number in the current culture.
            m_speed = decimal.Parse(node.GetAttribute("speed"));
            m_flyAbility = "";
            // Fly ability is only kept for the fly mode, so a saved value on any other mode is
            // dropped on load.
            if (m_movement.ToLower().Equals("fly"))
                m_flyAbility = node.GetAttribute("flyAbility");

            // GetAttribute returns an empty string for a missing attribute, so absent optional
            // values load as "" rather than null.
            m_desc = node.GetAttribute("description");

        }
    }
}
