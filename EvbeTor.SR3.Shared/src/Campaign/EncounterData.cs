namespace EvbeTor.SR3.Shared.Campaign
{
	using System;
	using System.Xml;
	using System.Collections;
	using EvbeTor.SR3.Shared.Tables;
	///
	/// Class to encapsule EncounterData.
	///
	public class EncounterData
	{
		///
		/// The Name of this EncounterData.
		///
		private string m_name;
		///
		/// Has this encounter been applied to the character yet?
		///
		private bool m_applied = false;
		///
		/// Was this encounter encountered yet?
		///
		private bool m_encountered = true;
		///
		/// The Date of when the EncounterData was encountered.
		///
		private DateTime m_date = DateTime.Now;
		///
		/// The list of EncounterObstacle objects associated with this EncounterData.
		///
		private ArrayList m_obstacles = new ArrayList();
		///
		/// The list of string objects associated with this EncounterData.
		///
		/// These are the names of the PCs who encountered the encounter..
		///
		private ArrayList m_pcs = new ArrayList();
		///
		/// Default constructor
		///
		public EncounterData()
		{
		}
		///
		/// Function used to save the data of this EncounterData to an xml node.
		///
		/// @param node XmlElement node of the EncounterData.
		/// @param nsManager Our XML Namespace Manager.
		///
		public void SaveToXml( XmlElement node, XmlNamespaceManager nsManager )
		{
			node.SetAttribute( "name", Name );
			// Date and Applied are not written here. Only the name, the encountered flag, the PCs
			// and the obstacles are saved.
			node.SetAttribute( "encountered", Encountered.ToString() );
			// Add our PCs.
			XmlElement pcsElement = node.OwnerDocument.CreateElement( TableHelpers.SR3Prefix, "PCs", TableHelpers.SR3Namespace );
			node.AppendChild( pcsElement );
			foreach ( string pcName in m_pcs )
			{
				XmlElement pcNode = node.OwnerDocument.CreateElement( TableHelpers.SR3Prefix, "PC", TableHelpers.SR3Namespace );
				pcsElement.AppendChild( pcNode );
				pcNode.SetAttribute( "name", pcName );
			}
			// Now save our obstacles.
			{
				XmlElement obstacleElement = node.OwnerDocument.CreateElement( TableHelpers.SR3Prefix, "Obstacles", TableHelpers.SR3Namespace );
				node.AppendChild( obstacleElement );
				XmlElement obstacleNode;
				foreach ( EncounterObstacle obstacle in m_obstacles )
				{
					obstacleNode = node.OwnerDocument.CreateElement( TableHelpers.SR3Prefix, "Obstacle", TableHelpers.SR3Namespace );
					obstacleElement.AppendChild( obstacleNode );
					obstacle.SaveToXml( obstacleNode );
				}
			}
		}
		///
		/// Function used to load the data of this EncounterData to an xml node.
		///
		/// @param node XmlElement node of the EncounterData.
		/// @param nsManager Our XML Namespace Manager.
		///
		public void LoadFromXml( XmlElement node, XmlNamespaceManager nsManager )
		{
			Name = node.GetAttribute( "name" );
			string encountered = node.GetAttribute( "encountered" );
			// A missing encountered attribute is read as True, which matches the default value of
			// the field.
			if ( encountered.Length == 0 ) encountered = "True";
			Encountered = bool.Parse( encountered );
			// Both lists are cleared before reading, so loading into an existing object replaces
			// its PCs and obstacles instead of adding to them.
			m_obstacles.Clear();
			m_pcs.Clear();
			// First load our PCs.
			foreach ( XmlElement pcNode in node.SelectNodes( "./" + TableHelpers.SR3Prefix + ":PCs/" + TableHelpers.SR3Prefix + ":PC", nsManager ) )
			{
				string pcName = pcNode.GetAttribute( "name" );
				// PC entries with an empty or missing name are dropped on load.
				if ( pcName.Length > 0 )
				{
					m_pcs.Add( pcName );
				}
			}
			// Now load our obstacles.
			foreach ( XmlElement obstacleNode in node.SelectNodes( "./" + TableHelpers.SR3Prefix + ":Obstacles/" + TableHelpers.SR3Prefix + ":Obstacle", nsManager ) )
			{
				EncounterObstacle obstacle = new EncounterObstacle();
				obstacle.LoadFromXml( obstacleNode );
				m_obstacles.Add( obstacle );
			}
		}
		///
		/// Function to determine if the EncounterData is applied.
		///
		/// @param value Boolean value to set m_applied according to.
		///
		/// @return m_applied
		///
		public bool Applied
		{
			get { return m_applied; }
			set { m_applied = value; }
		}
		///
		/// Function to get whether the EncounterData has been encountered.
		///
		/// @param value Boolean value to set m_encountered according to.
		///
		/// @return m_encountered
		///
		public bool Encountered
		{
			get { return m_encountered; }
			set { m_encountered = value; }
		}
		///
		/// @param value Sets the Date of this EncounterData.
		/// @return Gets the Date of this EncounterData.
		///
		public DateTime Date
		{
			get { return m_date; }
			set { m_date = value; }
		}
		///
		/// @return Returns the Name of this EncounterData.
		/// @param value Sets the Name of this EncounterData.
		///
		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}
		///
		/// Function to get a list of all Obstacles associated with this EncounterData.
		///
		/// @return IList of obstacles associated with this EncounterData.
		///
		public IList Obstacles()
		{
			return m_obstacles;
		}
		///
		/// Function used to add an Obstacle to this EncounterData.
		///
		/// @param eo EncounterObstacle to add to this EncounterData.
		///
		public void AddObstacle( EncounterObstacle eo )
		{
			m_obstacles.Add( eo );
		}
		///
		/// Function used to remove a specific EncounterObstacle from this EncounterData.
		///
		/// @param eo EncounterObstacle to remove.
		///
		public void RemoveObstacle( EncounterObstacle eo )
		{
			for ( int i = 0; i < m_obstacles.Count; i++ )
			{
				EncounterObstacle obstacle = ( EncounterObstacle ) m_obstacles[ i ];
				// Obstacles are matched by name, ignoring case, not by reference. All obstacles
				// with that name are removed, not just eo itself. A null Name throws.
				if ( obstacle.Name.ToLower().Equals( eo.Name.ToLower() ) )
				{
					// REMOVE IT!
					m_obstacles.RemoveAt( i );
					// The index is stepped back after RemoveAt so the item that moves into this
					// slot is still checked.
					i--;
				}
			}
		}
		///
		/// Function used to remove all EncounterObstacles from this EncounterData.
		///
		public void ClearAllObstacles()
		{
			m_obstacles.Clear();
		}
		///
		/// Function to get a list of all PCs associated with this EncounterData.
		///
		/// @return IList of PC names associated with this EncounterData.
		///
		public IList PlayerCharacters()
		{
			// The live list of name strings is returned. It holds names only and no
			// PlayerCharacter references.
			return m_pcs;
		}
		///
		/// Function used to add a PlayerCharacter's name to this EncounterData.
		///
		/// @param pc PlayerCharacter name to add to this EncounterData.
		///
		public void AddPlayerCharacter( PlayerCharacter pc )
		{
			AddPlayerCharacter( pc.Name );
		}
		///
		/// Function used to add a PlayerCharacter's name to this EncounterData.
		///
		/// @param pcName PlayerCharacter name to add to this EncounterData.
		///
		public void AddPlayerCharacter( string pcName )
		{
			// Duplicate names are not checked for, so the same name can be added more than once.
			m_pcs.Add( pcName );
		}
		///
		/// Function used to remove a specific PlayerCharacter's name from this EncounterData.
		///
		/// @param pc PlayerCharacter name to remove.
		///
		public void RemovePlayerCharacter( PlayerCharacter pc )
		{
			RemovePlayerCharacter( pc.Name );
		}
		///
		/// Function used to remove a specific PlayerCharacter's name from this EncounterData.
		///
		/// @param pcName PlayerCharacter name to remove.
		///
		public void RemovePlayerCharacter( string pcName )
		{
			for ( int i = 0; i < m_pcs.Count; i++ )
			{
				string pc = ( string ) m_pcs[ i ];
				// All entries equal to pcName, ignoring case, are removed. The i-- keeps the loop
				// from skipping the next entry.
				if ( pc.ToLower().Equals( pcName.ToLower() ) )
				{
					// REMOVE IT!
					m_pcs.RemoveAt( i );
					i--;
				}
			}
		}
		///
		/// Function used to remove all PlayerCharacter names from this EncounterData.
		///
		public void ClearAllPlayerCharacters()
		{
			m_pcs.Clear();
		}
	}
}
