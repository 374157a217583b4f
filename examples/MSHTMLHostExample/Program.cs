using System;
using System.Drawing;
using System.Windows.Forms;
using EvbeTor.ReusableCode.MSHTMLHost;

namespace EvbeTor.ReusableCode.MSHTMLHostExample
{
	/// <summary>
	/// A TridentPanel on a form. It loads a page of HTML; Design Mode switches the panel between
	/// browsing and editing (the panel then starts a new engine instance, so the page is read back
	/// first and loaded into the new one); Print Preview previews the page.
	/// </summary>
	public class Program : Form
	{
		private const string Page =
			"<html><head><title>Mage Spells</title></head><body>\n" +
			"<h1>Mage Spells</h1>\n" +
			"<table border=\"0\" width=\"100%\">\n" +
			"<tr><td><b>Level 1</b></td><td>Magic Missile</td><td>Sleep</td></tr>\n" +
			"<tr><td><b>Level 2</b></td><td>Invisibility</td><td>Web</td></tr>\n" +
			"<tr><td><b>Level 3</b></td><td>Fireball</td><td>Lightning Bolt</td></tr>\n" +
			"</table>\n" +
			"</body></html>";

		private TridentPanel m_panel = new TridentPanel();
		private ToolStrip m_toolStrip = new ToolStrip();
		private ToolStripButton m_designMode = new ToolStripButton();
		private ToolStripButton m_printPreview = new ToolStripButton();

		public Program()
		{
			m_designMode.Text = "Design Mode";
			m_designMode.CheckOnClick = true;
			m_designMode.Click += new EventHandler(DesignMode_Click);
			m_printPreview.Text = "Print Preview";
			m_printPreview.Click += new EventHandler(PrintPreview_Click);
			m_toolStrip.Items.AddRange(new ToolStripItem[] { m_designMode, m_printPreview });
			m_panel.Dock = DockStyle.Fill;
			Controls.Add(m_panel);
			Controls.Add(m_toolStrip);
			ClientSize = new Size(560, 320);
			Text = "MSHTMLHost example";

			m_panel.LoadHTMLIntoTrident(Page);
		}

		private void DesignMode_Click(object sender, EventArgs e)
		{
			string html = m_panel.GetHTMLFromTrident();
			m_panel.TridentDesignMode = m_designMode.Checked;
			m_panel.LoadHTMLIntoTrident(html);
		}

		private void PrintPreview_Click(object sender, EventArgs e)
		{
			m_panel.TridentCommands.CmdPrintPreview();
		}

		[STAThread]
		public static void Main(string[] args)
		{
			Application.Run(new Program());
		}
	}
}
