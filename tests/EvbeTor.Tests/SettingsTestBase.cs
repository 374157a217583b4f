using System;
using System.IO;

namespace EvbeTor.Tests
{
	/// <summary>
	/// Base of every test class that reads or writes settings (ApplicationUserConfig, and so every
	/// MainFrame): for each test, HOME and XDG_CONFIG_HOME point at a new empty temp folder, removed
	/// afterwards. Mono reads XDG_CONFIG_HOME on each call (HOME only once), so per-user settings
	/// land in SettingsFolder. The tests run in the test host's own domain (xunit.runner.json), so
	/// Assembly.GetEntryAssembly() is the test host and ApplicationUserConfig() keeps its file in
	/// SettingsFolder/&lt;host company&gt;/&lt;host title&gt;/.
	/// </summary>
	public abstract class SettingsTestBase : IDisposable
	{
		private string m_oldHome;
		private string m_oldConfigHome;
		private string m_folder;

		protected SettingsTestBase()
		{
			m_oldHome = Environment.GetEnvironmentVariable("HOME");
			m_oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
			m_folder = Path.Combine(Path.GetTempPath(), "EvbeTorTests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_folder);
			Environment.SetEnvironmentVariable("HOME", m_folder);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_folder);
		}

		/// <summary>
		/// The folder the per-user settings are kept in during the test.
		/// </summary>
		protected string SettingsFolder
		{
			get { return m_folder; }
		}

		public virtual void Dispose()
		{
			Environment.SetEnvironmentVariable("HOME", m_oldHome);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_oldConfigHome);
			Directory.Delete(m_folder, true);
		}
	}
}
