namespace EvbeTor.SR3.Shared.Campaign
{
	using System.Collections;
	using System.Xml;
	///
	/// Class used to store a CharacterClass.
	///
	public class CharacterClass
	{
		///
		/// Name of the CharacterClass.
		///
		private string m_name;
		///
		/// Number representing the character's level.
		///
		private int m_level;
		///
		/// True if classclass is a favoredClass for the character.
		///
		private bool m_favoredClass = false;
		///
		/// Constructor.
		///
		public CharacterClass()
		{
		}
		///
		/// Function to determine the NEEDED experience points based upon passed in CharacterClasses.
		///
		/// @param classes Characters' CharacterClasses.
		/// @param minExp Minimum number of experience needed to advance a level.
		/// @param maxExp Maximum number of experience needed to advance a level.
		///
		public static void UpdateExpRange( IList classes, out int minExp, out int maxExp )
		{
			// The out parameters must be assigned before the loop. An empty list gives levels 0,
			// so both results stay 0.
			minExp = maxExp = 0;
			int levels = 0;
			// Every item in classes must be a CharacterClass. The levels of all classes are added
			// together to give the total character level.
			foreach ( CharacterClass c in classes )
			{
				levels += c.Level;
			}
			UpdateExpRange( levels, out minExp, out maxExp );
		}
		///
		/// Function to determine the NEEDED experience points based upon passed in number of
		/// character levels.
		///
		/// @param levels Number of character levels.
		/// @param minExp Minimum number of experience needed to advance a level.
		/// @param maxExp Maximum number of experience needed to advance a level.
		///
		public static void UpdateExpRange( int levels, out int minExp, out int maxExp )
		{
			// A level count of zero or less leaves both values at 0.
			minExp = maxExp = 0;
			if ( levels > 0 )
			{
				// minExp is 1000 times the sum of 1 to levels-1. For levels 3 this gives 1000 +
				// 2000 = 3000, and maxExp is 3000 + 3000 - 1 = 5999.
				for ( int i = 1; i < levels; i++ )
				{
					minExp += i * 1000;
				}
				maxExp = minExp + levels * 1000 - 1;
			}
		}
		///
		/// Function to update the character level based on experience points.
		///
		/// @param experience Total experience points to base new character level upon.
		///
		/// @return New character level.
		///
		public static int UpdateLevel( int experience )
		{
			// Zero experience returns level 1, the same result the loop would give. A negative
			// value skips the loop and returns 0.
			if ( experience == 0 ) return 1;
			int count = 0;
			int level = 1;
			// count moves through the level thresholds 1000, 3000, 6000 and so on. For experience
			// 3000 the loop stops at count 6000 with level 4 and returns 3, which matches the
			// range from UpdateExpRange.
			while ( count <= experience )
			{
				count += level * 1000;
				level++;
			}
			return ( level - 1 );
		}
		///
		/// Function used to save the data of this CharacterClass to an xml node.
		///
		/// @param node XmlElement node of the CharacterClass.
		///
		public void SaveToXml( XmlElement node )
		{
			node.SetAttribute( "name", Name );
			node.SetAttribute( "level", Level.ToString() );
			node.SetAttribute( "favoredClass", FavoredClass.ToString() );
		}
		///
		/// Function used to load the data of this CharacterClass to an xml node.
		///
		/// @param node XmlElement node of the CharacterClass.
		///
		public void LoadFromXml( XmlElement node )
		{
			Name = node.GetAttribute( "name" );
			// A missing or non-numeric level attribute makes int.Parse throw. The same happens
			// with bool.Parse for favoredClass.
			Level = int.Parse( node.GetAttribute( "level" ) );
			FavoredClass = bool.Parse( node.GetAttribute( "favoredClass" ) );
		}
		#region Properties
		///
		/// @return Returns the Name of our CharacterClass.
		/// @param value Sets the Name of our CharacterClass.
		///
		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}
		///
		/// @return Returns the character's level in our CharacterClass.
		/// @param value Sets the character's level in our CharacterClass.
		///
		public int Level
		{
			get { return m_level; }
			set { m_level = value; }
		}
		///
		/// @return Returns whether this CharacterClass is a favored class for the character.
		/// @param value Sets whether this CharacterClass is a favored class for the character.
		///
		public bool FavoredClass
		{
			get { return m_favoredClass; }
			set { m_favoredClass = value; }
		}
		#endregion
	}
}
