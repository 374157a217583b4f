/*
 * Loads an XML tables file that sits beside the assembly and finds tables and rows in it with
 * XPath queries built from a book plus either chapter and number or a name. All queries share one
 * namespace manager that binds the sr3 prefix. Ranged row lookups try an open-ended minimum first,
 * then an open-ended maximum, then a closed range. Ability modifiers are found by stepping the
 * score down until a row matches, and each result is cached by score.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Reflection;

namespace EvbeTor.SR3.Shared.Tables {
	public abstract class TableHelpers {
		public static string	SR3Prefix = "sr3";
		public static string	SR3Namespace = "http://www.tables.example/Main/Shadowrun";
		public static string	MainNamespace = "http://www.tables.example/Main";
		private static XmlNamespaceManager m_nsManager;
		public static XmlNamespaceManager NSManager{
			get{
				return m_nsManager;
			}
		}

		/// <summary>
		/// Builds the manager once, so every query below can resolve the "sr3:" prefix in its
		/// XPath.
		/// </summary>
		static TableHelpers(){
			XmlDocument		doc = new XmlDocument();
			m_nsManager = new XmlNamespaceManager( doc.NameTable );
			m_nsManager.AddNamespace(SR3Prefix, SR3Namespace);
		}

		/// <summary>
		/// Removes whitespace, slashes, parentheses and square brackets one at a time, so a heading
		/// like "Score (Min)" becomes "ScoreMin" and can be used as an attribute name in XPath.
		/// </summary>
		public static string ConvertToXmlName( string tableHeading ){
			string	result = tableHeading;
			while( true ){
				int	ind = result.IndexOfAny(
					new char[]{
						' ', '\t', '\n', '\r',
						'/', '(', ')', '[', ']'
					}
					);
				
				if( ind == -1 ) break;
				result = result.Remove( ind, 1 );
			}

			return result;
		}

		#region Static Schema File methods
		private static string FileLocation{
			get{
				return Path.Combine( Path.GetDirectoryName( Assembly.GetAssembly( typeof(TableHelpers) ).Location ), "MainTables.sr3ta" );
			}
		}
		public static System.Xml.XmlDocument LoadMainTables(){
			XmlDocument	doc = new XmlDocument();
			doc.Load( FileLocation );

			return doc;
		}

		/// <summary>
		/// Returns the Data child of the first matching Table, or null when no table matches.
		/// </summary>
		public static XmlElement FindTableData( XmlDocument doc, string book, int chapter, string number){
			string	s = ".//" + TableHelpers.SR3Prefix + ":Table[@book=\"" + book + "\"";
			s += " and @chapter='" + chapter + "' and @number='" + number + "']/";
			s += TableHelpers.SR3Prefix + ":Data";
			return (XmlElement)doc.SelectSingleNode( s, TableHelpers.NSManager );
		}
		public static XmlElement FindTableData( XmlDocument doc, string book, string name){
			string	s = ".//" + TableHelpers.SR3Prefix + ":Table[@book=\"" + book + "\"";
			s += " and @name=\"" + name + "\"]/";
			s += TableHelpers.SR3Prefix + ":Data";
			return (XmlElement)doc.SelectSingleNode( s, TableHelpers.NSManager );
		}

		/// <summary>
		/// In ranged mode the column gets "Min" and "Max" suffixes. A Min of "-" means no lower
		/// bound and a Max of "+" means no upper bound. Rows with those bounds are checked before
		/// bounded rows, so val 5 matches ScoreMin="4" ScoreMax="5" only if no open-ended row
		/// covers 5.
		/// </summary>
		public static XmlElement FindTableRow( XmlElement tableData, string column, bool ranged, int val ){
			XmlElement	result = null;
			string		s = "";
			column = ConvertToXmlName( column );

			
			if( ranged ){
				s = ".//*[@" + column + "Min = '-' and @" + column + "Max >= number(" + val + ")]";
				result = (XmlElement)tableData.SelectSingleNode( s, TableHelpers.NSManager );
				if( result != null ) return result;

				s = ".//*[@" + column + "Min <= number(" + val + ") and @" + column + "Max = '+']";
				result = (XmlElement)tableData.SelectSingleNode( s, TableHelpers.NSManager );
				if( result != null ) return result;

				s = ".//*[@" + column + "Min <= number(" + val + ") and @" + column + "Max >= number(" + val + ")]";
				return (XmlElement)tableData.SelectSingleNode( s, TableHelpers.NSManager );
			}else{
				s = ".//*[@" + column + " = number(" + val + ")]";
				return (XmlElement)tableData.SelectSingleNode( s, TableHelpers.NSManager );
			}
		}

		public static XmlElement FindTableRow( XmlElement tableData, string column, string val ){
			return (XmlElement)tableData.SelectSingleNode( ".//*[@" + ConvertToXmlName(column) + " = \"" + val + "\"]", TableHelpers.NSManager);
		}

		/// <summary>
		/// Cache keyed only by the ability score, so a cached value is returned whatever document a
		/// later call passes.
		/// </summary>
		private static Hashtable	m_abilityModifiers = new Hashtable();
		public static int FindAbilityModifier(XmlDocument doc, string abilityScore, bool getValueFor0) {
			return FindAbilityModifier( doc, int.Parse(abilityScore), getValueFor0 );
		}
 
		/// <summary>
		/// A score of 0 returns 0 unless getValueFor0 is set; in that case it is looked up as score
		/// 1.
		/// </summary>
		public static int FindAbilityModifier(XmlDocument doc, int abilityScore, bool getValueFor0) {
			if( abilityScore == 0 ){
				if( getValueFor0 ){
					abilityScore = 1;
				}else{
					return 0;
				}
			}

			if( m_abilityModifiers.Contains( abilityScore ) ) {
				return (int)m_abilityModifiers[ abilityScore ];
			}
			
			XmlElement	tableData = TableHelpers.FindTableData( doc, "Player's Handbook", "Ability Modifiers and Bonus Spells" );
			int		ind = 0;
			int		val = abilityScore <= 1 ? 1 : abilityScore;
			XmlElement	node = null;

			// Each miss lowers val by 2 and raises ind by 1, and ind is then added to the found
			// row's Modifier. For example, if no row covers 50 but one covers 48 with Modifier 19,
			// the result is 20.
			while( node == null ){
				node = TableHelpers.FindTableRow( tableData, "Score", true, val );
				if( node == null ){
					ind++;
					val -= 2;
				}
			}

			int	result = int.Parse( node.GetAttribute( "Modifier" ) ) + ind;
			m_abilityModifiers.Add( abilityScore, result );
			return result;
		}
		#endregion
	}
}
