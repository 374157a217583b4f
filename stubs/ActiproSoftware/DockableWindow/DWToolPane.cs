// Stand-in for the commercial docking library (namespace ActiproSoftware.DockableWindow), which no
// package registry serves: the pane a group of tool windows is docked in. It has a caption with the
// front window's text and a button that hides that window, the front window's child, and a row of
// tabs along its bottom while more than one window is shown. It hides itself and its splitter when
// it shows no window.

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.TabStripPanel;

namespace ActiproSoftware.DockableWindow
{
	internal class DWToolPane : Panel
	{
		private Panel m_captionPanel;
		private Label m_caption;
		private Label m_hideButton;
		private FitTabStripPanel m_strip;
		private Panel m_content;
		private Splitter m_splitter;
		/// <summary>
		/// The windows that belong to the pane, shown or hidden, in tab order.
		/// </summary>
		internal List<DWToolWindow> Windows = new List<DWToolWindow>();

		internal DWToolPane(Size size)
		{
			m_captionPanel = new Panel();
			m_caption = new Label();
			m_hideButton = new Label();
			m_strip = new FitTabStripPanel();
			m_content = new Panel();
			m_splitter = new Splitter();

			m_caption.Dock = DockStyle.Fill;
			m_caption.TextAlign = ContentAlignment.MiddleLeft;
			m_caption.BackColor = SystemColors.ActiveCaption;
			m_caption.ForeColor = SystemColors.ActiveCaptionText;
			m_hideButton.Dock = DockStyle.Right;
			m_hideButton.Width = 20;
			m_hideButton.TextAlign = ContentAlignment.MiddleCenter;
			m_hideButton.BackColor = SystemColors.ActiveCaption;
			m_hideButton.ForeColor = SystemColors.ActiveCaptionText;
			m_hideButton.Text = "x";
			m_hideButton.Click += new EventHandler(hideButton_Click);
			m_captionPanel.Dock = DockStyle.Top;
			m_captionPanel.Height = 20;
			m_captionPanel.Controls.Add(m_caption);
			m_captionPanel.Controls.Add(m_hideButton);

			m_strip.Dock = DockStyle.Bottom;
			m_strip.Height = 23;
			m_strip.Visible = false;
			m_strip.AfterSelect += new EventHandler(strip_AfterSelect);

			m_content.Dock = DockStyle.Fill;

			Controls.Add(m_content);
			Controls.Add(m_strip);
			Controls.Add(m_captionPanel);

			Dock = DockStyle.Left;
			Size = size;
		}

		internal Splitter Splitter
		{
			get { return m_splitter; }
		}

		internal TabStripPanelBase Strip
		{
			get { return m_strip; }
		}

		/// <summary>
		/// Gives a hidden window its tab back, in its place among the shown ones; with select, the
		/// window is brought to the front.
		/// </summary>
		internal void ShowWindow(DWToolWindow window, bool select)
		{
			if (window.m_item == null)
			{
				int index = 0;
				foreach (DWToolWindow other in Windows)
				{
					if (other == window)
					{
						break;
					}
					if (other.m_item != null)
					{
						index++;
					}
				}
				window.ShowTab(m_strip, index, m_content);
			}
			if (select)
			{
				m_strip.SelectedIndex = m_strip.Items.IndexOf(window.m_item);
			}
			UpdateView();
		}

		internal void HideWindow(DWToolWindow window)
		{
			if (window.m_item != null)
			{
				window.HideTab(m_strip);
			}
			UpdateView();
		}

		private void UpdateView()
		{
			bool shown = m_strip.Items.Count > 0;
			Visible = shown;
			m_splitter.Visible = shown;
			m_strip.Visible = m_strip.Items.Count > 1;
			m_caption.Text = m_strip.SelectedIndex == -1 ? "" : m_strip.Items[m_strip.SelectedIndex].Text;
		}

		private void strip_AfterSelect(object sender, EventArgs e)
		{
			UpdateView();
		}

		private void hideButton_Click(object sender, EventArgs e)
		{
			if (m_strip.SelectedIndex != -1)
			{
				((DWToolWindow)m_strip.Items[m_strip.SelectedIndex].Tag).Hide();
			}
		}
	}
}
