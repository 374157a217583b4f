namespace EvbeTor.SR3.Shared.Campaign
{
	using System;
	using System.Collections;
	using System.Xml;
	using System.Text;
	using EvbeTor.SR3.Shared.Tables;
	///
	/// Class used to contain all the campaign-related data.
	///
	public class CampaignData
	{
		///
		/// The name of this campaign.
		///
		private string m_name;
		///
		/// The list of PCs in use during the campaign.
		///
		private ArrayList m_pcs = new ArrayList();
		///
		/// The list of all encounters found during this campaign.
		///
		private ArrayList m_encounterHistory = new ArrayList();
		///
		/// The list of all applied encounters.
		///
		private ArrayList m_appliedEncounters = new ArrayList();
		///
		/// @param name The name of the CampaignData class.
		///
		public CampaignData( string name )
		{
			Name = name;
		}
		///
		/// Reset all variables to their starting values.
		///
		public void Reset()
		{
			Name = "";
			m_pcs.Clear();
			m_encounterHistory.Clear();
			m_appliedEncounters.Clear();
		}
		///
		/// Save this CampaignData to a file.
		///
		/// @param fileName File to save our data into.
		///
		public void Save( string fileName )
		{
			// The root element is created in the SR3 namespace with the prefix, and the default
			// namespace is then pointed at MainNamespace. SaveToXml adds one Campaign element
			// under this root.
			XmlDocument doc = new XmlDocument();
			doc.AppendChild( doc.CreateElement( TableHelpers.SR3Prefix, "Campaigns", TableHelpers.SR3Namespace ) );
			doc.DocumentElement.SetAttribute( "xmlns", TableHelpers.MainNamespace );
			SaveToXml( doc.DocumentElement, TableHelpers.NSManager );
			// The file is written as indented UTF-8. The writer is closed even when doc.Save
			// throws.
			using ( XmlTextWriter textWriter = new XmlTextWriter( fileName, Encoding.UTF8 ) )
			{
				textWriter.Formatting = Formatting.Indented;
				doc.Save( textWriter );
			}
		}
		///
		/// Load CampaignData from a file.
		///
		/// @param fileName File to load our data from.
		///
		public void Load( string fileName )
		{
			XmlDocument doc = new XmlDocument();
			// The whole file is parsed before anything is changed. A missing or malformed file
			// therefore throws before the current campaign data is touched.
			doc.Load( fileName );
			LoadFromXml( doc.DocumentElement, TableHelpers.NSManager );
		}
		///
		/// Save a Campaign's CampaignData as a child of an XmlElement.
		///
		/// @param parentNode XmlElement that we should add our Data to.
		/// @param nsManager Our XML Namespace Manager.
		///
		public void SaveToXml( XmlElement parentNode, XmlNamespaceManager nsManager )
		{
			// This writes one Campaign element with PCs, Encounters and AppliedEncounters
			// children, in that order. LoadFromXml looks up each of these by element name, not by
			// position.
			XmlElement thisNode = parentNode.OwnerDocument.CreateElement( TableHelpers.SR3Prefix, "Campaign", TableHelpers.SR3Namespace );
			parentNode.AppendChild( thisNode );
			thisNode.SetAttribute( "name", Name );
			// Add our PlayerCharacters.
			XmlElement pcElement = parentNode.OwnerDocument.CreateElement( TableHelpers.SR3Prefix, "PCs", TableHelpers.SR3Namespace );
			thisNode.AppendChild( pcElement );
			XmlElement pcNode;
			// Every item in m_pcs must be a PlayerCharacter, or the cast in this foreach throws
			// part way through the save.
			foreach ( PlayerCharacter pc in m_pcs )
			{
				pcNode = parentNode.OwnerDocument.CreateElement( TableHelpers.SR3Prefix, "PC", TableHelpers.SR3Namespace );
				pcElement.AppendChild( pcNode );
				pc.SaveToXml( pcNode );
			}
			// Now save our encounters.
			{
				XmlElement encounterElement = parentNode.OwnerDocument.CreateElement( TableHelpers.SR3Prefix, "Encounters", TableHelpers.SR3Namespace );
				thisNode.AppendChild( encounterElement );
				XmlElement encounterNode;
				// History and applied encounters both use the element name Encounter. Only the
				// parent element, Encounters or AppliedEncounters, tells the two lists apart in
				// the file.
				foreach ( EncounterData encounter in m_encounterHistory )
				{
					encounterNode = parentNode.OwnerDocument.CreateElement( TableHelpers.SR3Prefix, "Encounter", TableHelpers.SR3Namespace );
					encounterElement.AppendChild( encounterNode );
					encounter.SaveToXml( encounterNode, nsManager );
				}
				// Now save our applied encounters.
				{
					XmlElement appliedElement = parentNode.OwnerDocument.CreateElement( TableHelpers.SR3Prefix, "AppliedEncounters", TableHelpers.SR3Namespace );
					thisNode.AppendChild( appliedElement );
					XmlElement appliedNode;
					foreach ( EncounterData encounter in m_appliedEncounters )
					{
						appliedNode = parentNode.OwnerDocument.CreateElement( TableHelpers.SR3Prefix, "Encounter", TableHelpers.SR3Namespace );
						appliedElement.AppendChild( appliedNode );
						encounter.SaveToXml( appliedNode, nsManager );
					}
				}
			}
		}
		///
		/// Load a Campaign's CampaignData from an XmlElement.
		///
		/// @param parentNode XmlElement that should contain our Data.
		/// @param nsManager Our XML Namespace Manager.
		///
		public void LoadFromXml( XmlElement parentNode, XmlNamespaceManager nsManager )
		{
			// Name and the lists are reset before the lookup. If no Campaign element is found,
			// the object is left with an empty name, no PCs and no encounters.
			Name = "";
			m_pcs.Clear();
			m_encounterHistory.Clear();
			m_appliedEncounters.Clear();
			// Only the first Campaign child of the given element is read. The path is relative to
			// parentNode, so pass the document root that Save produced.
			XmlElement campaignElement = ( XmlElement ) parentNode.SelectSingleNode( "./" + TableHelpers.SR3Prefix + ":Campaign", nsManager );
			if ( campaignElement == null ) return;
			Name = campaignElement.GetAttribute( "name" );
			// First load our PCs.
			foreach ( XmlElement pcNode in campaignElement.SelectNodes( "./" + TableHelpers.SR3Prefix + ":PCs/" + TableHelpers.SR3Prefix + ":PC", nsManager ) )
			{
				// The empty name is only a placeholder until LoadFromXml fills in the real data.
				PlayerCharacter pc = new PlayerCharacter("");
				pc.LoadFromXml( pcNode );
				m_pcs.Add( pc );
			}
			// Now load our encounters.
			foreach ( XmlElement encounterNode in campaignElement.SelectNodes( "./" + TableHelpers.SR3Prefix + ":Encounters/" + TableHelpers.SR3Prefix + ":Encounter", nsManager ) )
			{
				EncounterData encounter = new EncounterData();
				encounter.LoadFromXml( encounterNode, nsManager );
				m_encounterHistory.Add( encounter );
				// The applied state is not stored in the file. It is set here from the list the
				// encounter came from: false for history and true for applied.
				encounter.Applied = false;
			}
			// Now load our applied encounters.
			foreach ( XmlElement appliedNode in campaignElement.SelectNodes( "./" + TableHelpers.SR3Prefix + ":AppliedEncounters/" + TableHelpers.SR3Prefix + ":Encounter", nsManager ) )
			{
				EncounterData encounter = new EncounterData();
				encounter.LoadFromXml( appliedNode, nsManager );
				m_appliedEncounters.Add( encounter );
				encounter.Applied = true;
			}
		}
		///
		/// @return The name of this Campaign.
		///
		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}
		///
		/// Function to add a PlayerCharacter to the list of pcs.
		///
		/// @param pc PlayerCharacter object to add to the list of pcs.
		///
		public void AddPC( PlayerCharacter pc )
		{
			m_pcs.Add( pc );
		}
		///
		/// @return The list of pcs.
		///
		public IList GetPCs()
		{
			return m_pcs;
		}
		///
		/// Function to determine if the list of pcs contains a specific pc.
		///
		/// @param name The name of the PC to find.
		///
		/// @return True if he's in the list, false if not.
		///
		public bool HasPC( string name )
		{
			foreach ( PlayerCharacter pc in m_pcs )
			{
				// Matching is case-insensitive through ToLower. A null name argument or a PC with
				// a null Name throws here.
				if ( pc.Name.ToLower().Equals( name.ToLower() ) ) return true;
			}
			return false;
		}
		///
		/// This function is used to find a certain PlayerCharacter by a specified name.
		///
		/// @param name The name of the PlayerCharacter to look for.
		///
		/// @return The PlayerCharacter object if they exist, null if they do not.
		///
		public PlayerCharacter GetPC( string name )
		{
			foreach ( PlayerCharacter pc in m_pcs )
			{
				// Matching is case-insensitive and returns the first match. If two PCs differ only
				// by case, only the first one can be reached by name.
				if ( pc.Name.ToLower().Equals( name.ToLower() ) ) return pc;
			}
			return null;
		}
		///
		/// Function to remove a PlayerCharacter from the list of pcs.
		///
		/// @param pc The pc to remove from the list of pcs.
		///
		/// @return True if the pc was removed, false if not.
		///
		public bool RemovePC( PlayerCharacter pc )
		{
			for ( int i = 0; i < m_pcs.Count; i++ )
			{
				// This uses Equals, so it matches by reference unless PlayerCharacter overrides
				// Equals. Only the first match is removed.
				if ( m_pcs[ i ].Equals( pc ) )
				{
					m_pcs.RemoveAt( i );
					return true;
				}
			}
			return false;
		}
		///
		/// Function to remove all PlayerCharacters from the list of pcs.
		///
		public void RemoveAllPCs()
		{
			m_pcs.Clear();
		}
		///
		/// Function to add a EncounterData to the encounter history.
		///
		/// @param ed the EncounterData to add.
		///
		public void AddEncounter( EncounterData ed )
		{
			m_encounterHistory.Add( ed );
		}
		///
		/// Function to get the encounter history list.
		///
		/// @rteurn The encounter history list.
		///
		public IList GetEncounters()
		{
			// The live list is returned, not a copy. Changes made by callers change the campaign
			// directly.
			return m_encounterHistory;
		}
		///
		/// Function to determine if the list of encounters contains a specific encounter.
		///
		/// @param name The name of the encounter to find.
		///
		/// @return True if the encounter is in the list, false if not.
		///
		public bool HasEncounter( string name )
		{
			foreach ( EncounterData ed in m_encounterHistory )
			{
				if ( ed.Name.ToLower().Equals( name.ToLower() ) ) return true;
			}
			return false;
		}
		///
		/// Function to remove a specific EncounterData from the list of encounters.
		///
		/// @param ed The EncounterData to remove.
		///
		/// @return True if the encounter was removed, false if not.
		///
		public bool RemoveEncounter( EncounterData ed )
		{
			for ( int i = 0; i < m_encounterHistory.Count; i++ )
			{
				// Removes only the first item for which Equals is true. Any later duplicates stay
				// in the list.
				if ( m_encounterHistory[ i ].Equals( ed ) )
				{
					m_encounterHistory.RemoveAt( i );
					return true;
				}
			}
			return false;
		}
		///
		/// Function to remove all encounters.
		///
		public void RemoveAllEncounters()
		{
			m_encounterHistory.Clear();
		}
		///
		/// Function to add a EncounterData to the applied encounters.
		///
		/// @param ed the EncounterData to add.
		///
		public void AddAppliedEncounter( EncounterData ed )
		{
			m_appliedEncounters.Add( ed );
		}
		///
		/// Function to get the applied encounter history list.
		///
		/// @rteurn The applied encounter history list.
		///
		public IList GetAppliedEncounters()
		{
			// The live list is returned, so adding to it directly skips AddAppliedEncounter.
			return m_appliedEncounters;
		}
		///
		/// Function to determine if the list of applied encounters contains a specific encounter.
		///
		/// @param name The name of the applied encounter to find.
		///
		/// @return True if the encounter is in the list, false if not.
		///
		public bool HasAppliedEncounter( string name )
		{
			foreach ( EncounterData ed in m_appliedEncounters )
			{
				if ( ed.Name.ToLower().Equals( name.ToLower() ) ) return true;
			}
			return false;
		}
		///
		/// Function to remove a specific EncounterData from the list of applied encounters.
		///
		/// @param ed The EncounterData to remove.
		///
		/// @return True if the encounter was removed, false if not.
		///
		public bool RemoveAppliedEncounter( EncounterData ed )
		{
			for ( int i = 0; i < m_appliedEncounters.Count; i++ )
			{
				if ( m_appliedEncounters[ i ].Equals( ed ) )
				{
					m_appliedEncounters.RemoveAt( i );
					return true;
				}
			}
			return false;
		}
		///
		/// Function to remove all applied encounters.
		///
		public void RemoveAllAppliedEncounters()
		{
			m_appliedEncounters.Clear();
		}
	}
}
