using EvbeTor.ReusableCode.AppConfig;
namespace EvbeTor.ReusableCode.Util
{
  /// <summary>
	/// Interface to support object specific management
  /// of ApplicationUserConfig entries.
	/// </summary>
	public interface IControlState
	{
		/// <summary>
		/// Method to write this object's current state
		/// to an ApplicationUserConfig instance.
		/// </summary>
		/// <param name="config">The ApplicationUserConfig instance to which to save.
		/// </param>
		/// <param name="key">The ApplicationUserConfig key base for this methods
		/// reads. The actual keys written to will be the keys concatinated
		/// appended with an object type unique descriptor.</param>
    void SaveControlState( ApplicationUserConfig config, string key );
		/// <summary>
		/// Method to read this object's from an ApplicationUserConfig instance.
		/// </summary>
		/// <param name="config">The ApplicationUserConfig instance from which to load.
		/// </param>
		/// <param name="key">The ApplicationUserConfig key base for this method's
		/// reads. The actual keys read from will be the keys concatinated
		/// appended with an object type unique descriptor.</param>
	void LoadControlState( ApplicationUserConfig config, string key );
	}
}
