/*
 * SaveSizeForm stores its bounds in the config on close and restores them when the next form opens
 * with the same config. A sizable dialog gets back both size and place; a fixed dialog gets back
 * only its place. Dialog supplies the config and the key path the base class uses.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EvbeTor.ReusableCode.AppConfig;
using EvbeTor.ReusableCode.Forms;
using Xunit;

namespace EvbeTor.Tests.ReusableCode
{
	public class SaveSizeFormTests : SettingsTestBase
	{
		private class Dialog : SaveSizeForm
		{
			private ApplicationUserConfig m_config;

			public Dialog(ApplicationUserConfig config, FormBorderStyle border)
			{
				m_config = config;
				FormBorderStyle = border;
			}

			protected override ApplicationUserConfig Config
			{
				get { return m_config; }
			}

			protected override string WindowStateConfigLocation
			{
				get { return "Settings/Dialog"; }
			}
		}

		/// <summary>
		/// Both dialogs share one config in memory, so the second reads what the first stored on
		/// Close; SaveAppState is never needed here.
		/// </summary>
		private Rectangle Reopen(FormBorderStyle border)
		{
			ApplicationUserConfig config = new ApplicationUserConfig();
			using (Dialog first = new Dialog(config, border))
			{
				first.Show();
				first.Bounds = new Rectangle(40, 50, 333, 244);
				first.Close();
			}
			using (Dialog second = new Dialog(config, border))
			{
				second.Show();
				Rectangle bounds = new Rectangle(second.DesktopLocation, second.Size);
				second.Close();
				return bounds;
			}
		}

		[Fact]
		public void ADialogReopensWithTheSizeAndPlaceItWasClosedWith()
		{
			Assert.Equal(new Rectangle(40, 50, 333, 244), Reopen(FormBorderStyle.Sizable));
		}

		[Fact]
		public void AFixedDialogGetsBackOnlyItsPlace()
		{
			Rectangle bounds = Reopen(FormBorderStyle.FixedDialog);
			Assert.Equal(new Point(40, 50), bounds.Location);
			Assert.NotEqual(new Size(333, 244), bounds.Size);
		}
	}
}
