/*
 * Loads the spell XML file beside the assembly once, on first use of the class, and answers spell
 * lookups with namespace-qualified XPath queries against that shared document.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using EvbeTor.SR3.Shared.Info;
using EvbeTor.SR3.Shared.Tables;

namespace EvbeTor.SR3.Shared {
    public abstract class Spells {
        private static XmlDocument m_doc = null;

		/// <summary>
		/// If the file is missing or malformed, Load throws, and every later access to the class
		/// fails with TypeInitializationException.
		/// </summary>
		static Spells() {
			m_doc = new XmlDocument();
			m_doc.Load(FileLocation);
        }

        private static string FileLocation {
			get {
				return System.IO.Path.Combine(
					System.IO.Path.GetDirectoryName(Assembly.GetAssembly(typeof(Spells)).Location),
					"Spells.sr3s");
			}
        }

        public static XmlNodeList GetAllSpells() {
            return m_doc.SelectNodes(".//" + TableHelpers.SR3Prefix + ":Spells/" + TableHelpers.SR3Prefix + ":Spell", TableHelpers.NSManager);

        }

        public static XmlElement GetSpell(string name) {
            // When several books share a spell name, the first match in document order wins. The
            // result is null when no spell matches.
            return (XmlElement)m_doc.SelectSingleNode(
                ".//" + TableHelpers.SR3Prefix + ":Spells/" + TableHelpers.SR3Prefix + ":Spell[@name=\"" + name + "\"]",
                TableHelpers.NSManager);
        }

        public static XmlElement GetSpell(string name, string book) {
            string xpath = ".//" + TableHelpers.SR3Prefix + ":Spells/" + TableHelpers.SR3Prefix + ":Spell[@name=\"" + name + "\"" +
                " and @book=\"" + book + "\"]";

            return (XmlElement)m_doc.SelectSingleNode(xpath, TableHelpers.NSManager);
        }
    }

    public enum InputType : uint {
        Boolean = 0x1,
        String = 0x0
    }
}
