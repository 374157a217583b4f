namespace EvbeTor.ReusableCode.Util
{
	/// <summary>
	/// Used to support the implimenting form and calling class as to what
	/// needs to be done after the edit is complete.
	/// </summary>
	/// <remarks>
	/// Implimented becouse not all classes can be hung
	/// off of a base class and will still therefore need
	/// to have a friendly Save()
	/// </remarks>
  public interface ISave
	{
		/// <summary>
		/// Called once an edit is complete, so the object can persist itself.
		/// </summary>
		void Save();
	}
}
