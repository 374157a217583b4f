/*
 * Loads an XML data file of skills and feats once and answers lookups against it with
 * namespace-qualified XPath queries. The static constructor reads the file on first use of the
 * class, and every query method reads that one shared document. Lookups return the raw XML
 * elements or node lists, null or empty when nothing matches. The Apply methods take a list of
 * FeatInfo, look each feat up by name alone, and sort its passive benefits into caller-supplied
 * lists of FeatAdjustmentInfo. Each Apply method clears its output lists first, so calling it
 * again rebuilds them rather than appending.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using EvbeTor.SR3.Shared.Info;
using EvbeTor.SR3.Shared.Tables;

namespace EvbeTor.SR3.Shared {
    public abstract class SkillsAndPowers {
        /// <summary>
        /// Shared by every lookup; the static constructor fills it before any static member of the
        /// class can run.
        /// </summary>
        private static XmlDocument m_doc = null;

		/// <summary>
		/// Runs once, on first use of the class. If the file is missing or not well-formed XML,
		/// Load throws, and the runtime reports it as TypeInitializationException here and on every
		/// later call into the class.
		/// </summary>
		static SkillsAndPowers() {
			m_doc = new XmlDocument();
			m_doc.Load(FileLocation);
        }

        /// <summary>
        /// The data file must sit in the same folder as this assembly.
        /// </summary>
        private static string FileLocation {
			get {
				// Uses the folder of the assembly that defines this class rather than the working
				// directory, so the lookup does not depend on where the program was started from.
				return System.IO.Path.Combine(
					System.IO.Path.GetDirectoryName(Assembly.GetAssembly(typeof(SkillsAndPowers)).Location),
					"Skills And Powers.sr3sp");
			}
		}

        public static XmlNodeList GetAllSkills() {
            // The leading .// finds the Skills element at any depth. The prefix resolves only
            // through TableHelpers.NSManager, so every query in this class passes it.
            return m_doc.SelectNodes(".//" + TableHelpers.SR3Prefix + ":Skills/" + TableHelpers.SR3Prefix + ":Skill", TableHelpers.NSManager);
        }

        public static XmlNodeList GetAllFeats() {
            return m_doc.SelectNodes(".//" + TableHelpers.SR3Prefix + ":Feats/" + TableHelpers.SR3Prefix + ":Feat", TableHelpers.NSManager);
        }

        public static XmlNodeList GetAllItemCreationFeats() {
            // Matches the typeOfFeat attribute exactly, letter case included.
            return m_doc.SelectNodes(".//" + TableHelpers.SR3Prefix + ":Feats/" + TableHelpers.SR3Prefix + ":Feat[@typeOfFeat=\"Item Creation\"]", TableHelpers.NSManager);
        }

        public static XmlElement GetSkill(string name) {
            // SelectSingleNode returns the first match in document order, so if two books define a
            // skill of the same name, the earlier one wins. The result is null when nothing
            // matches.
            return (XmlElement)m_doc.SelectSingleNode(
                ".//" + TableHelpers.SR3Prefix + ":Skills/" + TableHelpers.SR3Prefix + ":Skill[@name=\"" + name + "\"]",
                TableHelpers.NSManager);
        }

        public static XmlElement GetSkill(string name, string book) {
            // Requiring both attributes to match tells apart same-named skills from different
            // books.
            string xpath = ".//" + TableHelpers.SR3Prefix + ":Skills/" + TableHelpers.SR3Prefix + ":Skill[@name=\"" + name + "\"" +
                " and @book=\"" + book + "\"]";

            return (XmlElement)m_doc.SelectSingleNode(xpath, TableHelpers.NSManager);
        }

        public static XmlNodeList GetSubSkills(string name, string book) {
            // Returns an empty list, not null, when the skill or its Subskills element does not
            // exist.
            string xpath = ".//" + TableHelpers.SR3Prefix + ":Skills/" + TableHelpers.SR3Prefix + ":Skill[@name=\"" + name + "\""
                + " and @book=\"" + book + "\"]/" + TableHelpers.SR3Prefix + ":Subskills/" + TableHelpers.SR3Prefix + ":Subskill";

            return m_doc.SelectNodes(xpath, TableHelpers.NSManager);
        }

        public static XmlNodeList GetSubSkills(string name) {
            // Without a book, the subskills of every same-named skill are returned together in one
            // list.
            string xpath = ".//" + TableHelpers.SR3Prefix + ":Skills/" + TableHelpers.SR3Prefix + ":Skill[@name=\"" + name + "\"]"
                + "/" + TableHelpers.SR3Prefix + ":Subskills/" + TableHelpers.SR3Prefix + ":Subskill";

            return m_doc.SelectNodes(xpath, TableHelpers.NSManager);
        }

        public static XmlElement GetFeat(string name, string book) {
            string xpath = ".//" + TableHelpers.SR3Prefix + ":Feats/" + TableHelpers.SR3Prefix + ":Feat[@name=\"" + name + "\"" +
                " and @book=\"" + book + "\"]";

            return (XmlElement)m_doc.SelectSingleNode(xpath, TableHelpers.NSManager);
        }

        public static XmlElement GetFeat(string name) {
            // The Apply methods below call this overload, so they always read the first feat of a
            // given name in document order.
            return (XmlElement)m_doc.SelectSingleNode(
                ".//" + TableHelpers.SR3Prefix + ":Feats/" + TableHelpers.SR3Prefix + ":Feat[@name=\"" + name + "\"]",
                TableHelpers.NSManager);
        }

        /// <summary>
        /// Each entry pairs the feat name with its amount, so a caller can both total a save and
        /// show where each part came from.
        /// </summary>
        public static void ApplyFeatsToSaves(ArrayList featInfos, ArrayList fortAmount, ArrayList refAmount, ArrayList willAmount) {
            fortAmount.Clear();
            refAmount.Clear();
            willAmount.Clear();
            XmlElement feat;
            foreach (FeatInfo currInfo in featInfos) {
                // A FeatInfo whose name is not in the data file yields null and is skipped without
                // error.
                feat = GetFeat(currInfo.Name);
                if (feat != null) {
                    XmlNodeList benefits = feat.SelectNodes("./" + TableHelpers.SR3Prefix + ":Benefits/" + TableHelpers.SR3Prefix + ":Benefit[@benefit=\"save\"]",
                        TableHelpers.NSManager);
                    string benefitTo;
                    int amount;
                    foreach (XmlElement currBenefit in benefits) {
                        // Only benefits whose activated attribute reads false, in any letter case,
                        // are collected: false.ToString() gives "False", which is lowered to
                        // "false" for the comparison.
                        if (currBenefit.GetAttribute("activated").ToLower().Equals(false.ToString().ToLower())) {
                            benefitTo = currBenefit.GetAttribute("benefitTo");
                            // A non-numeric amount makes int.Parse throw FormatException, which
                            // leaves the lists cleared and only partly filled.
                            amount = int.Parse(currBenefit.GetAttribute("amount"));
                            // benefitTo is compared case-sensitively, and any value other than
                            // these three names is dropped. Example: benefitTo="Reflex" and
                            // amount="2" on feat X add (X, 2) to refAmount only.
                            if (benefitTo.Equals("Fortitude")) {
                                fortAmount.Add(new FeatAdjustmentInfo(currInfo.Name, amount));

                            } else if (benefitTo.Equals("Reflex")) {
                                refAmount.Add(new FeatAdjustmentInfo(currInfo.Name, amount));

                            } else if (benefitTo.Equals("Will")) {
                                willAmount.Add(new FeatAdjustmentInfo(currInfo.Name, amount));

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// skills and amounts are parallel lists: the skill name at index i belongs with the
        /// adjustment at index i, so both must be read together.
        /// </summary>
        public static void ApplyFeatsToSkills(ArrayList featInfos, ArrayList skills, ArrayList amounts) {
            skills.Clear();
            amounts.Clear();
            XmlElement feat;
            foreach (FeatInfo currInfo in featInfos) {
                feat = GetFeat(currInfo.Name);
                if (feat != null) {
                    XmlNodeList benefits = feat.SelectNodes(
                        "./" + TableHelpers.SR3Prefix + ":Benefits/" + TableHelpers.SR3Prefix + ":Benefit[@benefit=\"skill\"]"
                        , TableHelpers.NSManager);
                    string benefitTo;
                    int amount;
                    foreach (XmlElement currBenefit in benefits) {
                        if (currBenefit.GetAttribute("activated").ToLower().Equals(false.ToString().ToLower())) {
                            benefitTo = currBenefit.GetAttribute("benefitTo");
                            amount = int.Parse(currBenefit.GetAttribute("amount"));
                            // Example: a skill benefit with benefitTo="A" and amount="2" on feat X
                            // adds "A" to skills and (X, 2) to amounts at the same index.
                            skills.Add(benefitTo);
                            amounts.Add(new FeatAdjustmentInfo(currInfo.Name, amount));
                        }
                    }

                    // chosenSkill benefits take their skill name from the FeatInfo's SubInfo1
                    // instead of the data file. For each feat, its fixed skill entries are added
                    // first, then its chosen ones.
                    benefits = feat.SelectNodes(
                      "./" + TableHelpers.SR3Prefix + ":Benefits/" + TableHelpers.SR3Prefix + ":Benefit[@benefit=\"chosenSkill\"]"
                      , TableHelpers.NSManager);
                    foreach (XmlElement currBenefit in benefits) {
                        if (currBenefit.GetAttribute("activated").ToLower().Equals(false.ToString().ToLower())) {
                            benefitTo = currInfo.SubInfo1;
                            amount = int.Parse(currBenefit.GetAttribute("amount"));
                            skills.Add(benefitTo);
                            amounts.Add(new FeatAdjustmentInfo(currInfo.Name, amount));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears all six lists, then adds each passive ability benefit to the list of the ability
        /// it names (Strength, Dexterity, Constitution, Intelligence, Wisdom or Charisma).
        /// </summary>
        public static void ApplyFeatsToAttributes(ArrayList featInfos, ArrayList strAmounts, ArrayList dexAmounts, ArrayList conAmounts,
            ArrayList intAmounts, ArrayList wisAmounts, ArrayList chaAmounts) {
            strAmounts.Clear();
            dexAmounts.Clear();
            conAmounts.Clear();
            intAmounts.Clear();
            wisAmounts.Clear();
            chaAmounts.Clear();
            XmlElement feat;
            foreach (FeatInfo currInfo in featInfos) {
                feat = GetFeat(currInfo.Name);
                if (feat != null) {
                    XmlNodeList benefits = feat.SelectNodes(
                        "./" + TableHelpers.SR3Prefix + ":Benefits/" + TableHelpers.SR3Prefix + ":Benefit[@benefit=\"ability\"]"
                        , TableHelpers.NSManager);
                    string benefitTo;
                    int amount;
                    foreach (XmlElement currBenefit in benefits) {
                        if (currBenefit.GetAttribute("activated").ToLower().Equals(false.ToString().ToLower())) {
                            benefitTo = currBenefit.GetAttribute("benefitTo");
                            amount = int.Parse(currBenefit.GetAttribute("amount"));
                            // Names are matched case-sensitively; a benefitTo outside these six is
                            // dropped without error.
                            if (benefitTo.Equals("Strength")) {
                                strAmounts.Add(new FeatAdjustmentInfo(currInfo.Name, amount));
                            } else if (benefitTo.Equals("Dexterity")) {
                                dexAmounts.Add(new FeatAdjustmentInfo(currInfo.Name, amount));
                            } else if (benefitTo.Equals("Constitution")) {
                                conAmounts.Add(new FeatAdjustmentInfo(currInfo.Name, amount));
                            } else if (benefitTo.Equals("Intelligence")) {
                                intAmounts.Add(new FeatAdjustmentInfo(currInfo.Name, amount));
                            } else if (benefitTo.Equals("Wisdom")) {
                                wisAmounts.Add(new FeatAdjustmentInfo(currInfo.Name, amount));
                            } else if (benefitTo.Equals("Charisma")) {
                                chaAmounts.Add(new FeatAdjustmentInfo(currInfo.Name, amount));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Initiative benefits feed a single list, so any benefitTo attribute on them is ignored.
        /// </summary>
        public static void ApplyFeatsToInitiative(ArrayList featInfos, ArrayList amounts) {
            amounts.Clear();
            XmlElement feat;
            foreach (FeatInfo currInfo in featInfos) {
                feat = GetFeat(currInfo.Name);
                if (feat != null) {
                    XmlNodeList benefits = feat.SelectNodes(
                        "./" + TableHelpers.SR3Prefix + ":Benefits/" + TableHelpers.SR3Prefix + ":Benefit[@benefit=\"initiative\"]"
                        , TableHelpers.NSManager);
                    int amount;
                    foreach (XmlElement currBenefit in benefits) {
                        if (currBenefit.GetAttribute("activated").ToLower().Equals(false.ToString().ToLower())) {
                            amount = int.Parse(currBenefit.GetAttribute("amount"));
                            amounts.Add(new FeatAdjustmentInfo(currInfo.Name, amount));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps flat hit-point bonuses apart from per-hit-die ones. Example: on feat X,
        /// benefit="hp" with amount="3" adds (X, 3) to hps, while benefit="hp/hd" with amount="1"
        /// adds (X, 1) to hpsPerHD.
        /// </summary>
        public static void ApplyFeatsToHitPoints(ArrayList featInfos, ArrayList hps, ArrayList hpsPerHD) {
            hps.Clear();
            hpsPerHD.Clear();
            XmlElement feat;
            foreach (FeatInfo currInfo in featInfos) {
                feat = GetFeat(currInfo.Name);
                if (feat != null) {
                    XmlNodeList benefits = feat.SelectNodes(
                        "./" + TableHelpers.SR3Prefix + ":Benefits/" + TableHelpers.SR3Prefix + ":Benefit[@benefit=\"hp\" or @benefit=\"hp/hd\"]"
                        , TableHelpers.NSManager);
                    int amount;
                    foreach (XmlElement currBenefit in benefits) {
                        if (currBenefit.GetAttribute("activated").ToLower().Equals(false.ToString().ToLower())) {
                            if (currBenefit.GetAttribute("benefit").ToLower().Equals("hp")) {
                                amount = int.Parse(currBenefit.GetAttribute("amount"));
                                hps.Add(new FeatAdjustmentInfo(currInfo.Name, amount));
                            } else if (currBenefit.GetAttribute("benefit").ToLower().Equals("hp/hd")) {
                                amount = int.Parse(currBenefit.GetAttribute("amount"));
                                hpsPerHD.Add(new FeatAdjustmentInfo(currInfo.Name, amount));
                            }
                        }
                    }
                }
            }
        }
    }
}
