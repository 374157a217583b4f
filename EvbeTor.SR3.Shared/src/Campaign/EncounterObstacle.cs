namespace EvbeTor.SR3.Shared.Campaign
{
	using System;
	using System.Xml;
	///
	/// Class to encapsule EncounterObstacles.
	///
	public class EncounterObstacle
	{
		///
		/// Name of this EncounterObstacle.
		///
		private string m_name;
		///
		/// The number of EncounterObstacles this object represents.
		///
		private int m_number;
		///
		/// The base EncounterObstacle's Challenge Rating.
		///
		private double m_cr = 1.0;
		///
		/// Any adjustment to the exp awarded for this EncounterObstacle.
		///
		private int m_expAdjustment = 0;
		///
		/// Default Constructor.
		///
		public EncounterObstacle()
		{
		}
		///
		/// Function used to save the data of this EncounterObstacle to an xml node.
		///
		/// @param node XmlElement node of the EncounterData.
		///
		public void SaveToXml( XmlElement node )
		{
			node.SetAttribute( "name", Name );
			// The rating is stored as text, so 0.125, 0.25 and 0.5 appear as fractions in the
			// file.
			node.SetAttribute( "challengeRating", ChallengeRatingString );
			node.SetAttribute( "expAdjustment", ExpAdjustment.ToString() );
			node.SetAttribute( "number", Number.ToString() );
		}
		///
		/// Function used to load the data of this EncounterObstacle from an xml node.
		///
		/// @param node XmlElement node of the EncounterObstacle.
		///
		public void LoadFromXml( XmlElement node )
		{
			Name = node.GetAttribute( "name" );
			ChallengeRatingString = node.GetAttribute( "challengeRating" );
			// A missing or non-numeric expAdjustment or number attribute makes int.Parse throw
			// while loading.
			ExpAdjustment = int.Parse( node.GetAttribute( "expAdjustment" ) );
			Number = int.Parse( node.GetAttribute( "number" ) );
		}
		///
		/// @return Returns the Name of this EncounterObstacle.
		/// @param value Sets the Name of this EncounterObstacle.
		///
		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}
		///
		/// Function to get the ChallengeRating of this EncounterObstacle.
		///
		/// @param value Sets the Challenge Rating of this EncounterObstacle.
		///
		/// @return Original Challenge Rating of this EncounterObstacle.
		///
		public double ChallengeRating
		{
			get { return m_cr; }
			set { m_cr = value; }
		}
		///
		/// Function used to get a human readable String of the ChallengeRating of this
		/// EncounterObstacle.
		///
		/// @param value Sets the Challenge Rating of this EncounterObstacle.
		///
		/// @return String with the Challenge Rating of this EncounterObstacle.
		///
		public string ChallengeRatingString
		{
			get
			{
				// Only these three exact values get a fraction form. Any other value uses
				// double.ToString, whose format depends on the current culture.
				if ( ChallengeRating == 0.125 ) return "1/8";
				else if ( ChallengeRating == 0.25 ) return "1/4";
				else if ( ChallengeRating == 0.50 ) return "1/2";
				return ChallengeRating.ToString();
			}
			set
			{
				// The three fraction strings must match exactly. Anything else goes to
				// double.Parse, which uses the current culture and throws on empty or invalid
				// text.
				if ( value.Equals( "1/8" ) ) ChallengeRating = 0.125;
				else if ( value.Equals( "1/4" ) ) ChallengeRating = 0.25;
				else if ( value.Equals( "1/2" ) ) ChallengeRating = 0.5;
				else ChallengeRating = double.Parse( value );
			}
		}
		///
		/// Function to get any adjustment to the exp awarded for this EncounterObstacle.
		///
		/// @param value Sets any adjustment to the exp awarded for this EncounterObstacle.
		///
		/// @return Original adjustment to the exp awarded for this EncounterObstacle.
		///
		public int ExpAdjustment
		{
			get { return m_expAdjustment; }
			set { m_expAdjustment = value; }
		}
		///
		/// @return Returns the number of EncounterObstacles being represented.
		/// @param value Sets the number ot EncouterObstacles being Represented.
		///
		public int Number
		{
			get { return m_number; }
			set { m_number = value; }
		}
	}
}
