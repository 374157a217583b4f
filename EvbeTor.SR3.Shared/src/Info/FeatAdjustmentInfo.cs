namespace EvbeTor.SR3.Shared.Info
{
	/// <summary>
	/// One adjustment a feat gives to a value, such as a save or a skill
	/// </summary>
	public class FeatAdjustmentInfo
	{
		private string m_featName;
		private int m_amount;

		/// <summary>
		/// The name of the feat that gives the adjustment
		/// </summary>
		public string FeatName
		{
			get
			{
				return m_featName;
			}
		}

		/// <summary>
		/// The adjustment (can be negative)
		/// </summary>
		public int Amount
		{
			get
			{
				return m_amount;
			}
		}

		public FeatAdjustmentInfo(string featName, int amount)
		{
			m_featName = featName;
			m_amount = amount;
		}
	}
}
