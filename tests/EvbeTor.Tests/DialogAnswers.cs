using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace EvbeTor.Tests
{
	/// <summary>
	/// Answers the modal windows (message boxes, dialogs, About, print preview) a test's actions
	/// open: each one, once shown, gets the next queued answer, run inside its own message loop;
	/// one with none left is cancelled and reported. An exception in an answer or in an event
	/// handler (which would otherwise open Mono's error dialog and hold the test) is kept too:
	/// Errors lists all that went wrong.
	/// </summary>
	public sealed class DialogAnswers : IDisposable
	{
		private Queue<Action<Form>> m_answers = new Queue<Action<Form>>();
		private List<Form> m_answered = new List<Form>();
		private List<string> m_errors = new List<string>();
		private System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer();
		private ThreadExceptionEventHandler m_threadException;

		public DialogAnswers()
		{
			m_threadException = delegate(object sender, ThreadExceptionEventArgs e) { m_errors.Add(e.Exception.ToString()); };
			Application.ThreadException += m_threadException;
			m_timer.Interval = 50;
			m_timer.Tick += AnswerDialogs;
			m_timer.Start();
		}

		public List<string> Errors
		{
			get { return m_errors; }
		}

		public void Dispose()
		{
			m_timer.Dispose();
			Application.ThreadException -= m_threadException;
		}

		private void AnswerDialogs(object sender, EventArgs e)
		{
			foreach (Form form in new ArrayList(Application.OpenForms))
			{
				if (!form.Modal || !form.Visible || m_answered.Contains(form))
					continue;
				m_answered.Add(form);
				if (m_answers.Count == 0)
				{
					m_errors.Add("unexpected dialog " + form.Text);
					form.DialogResult = DialogResult.Cancel;
					return;
				}
				Action<Form> answer = m_answers.Dequeue();
				form.BeginInvoke(new MethodInvoker(delegate
				{
					try { answer(form); }
					catch (Exception ex) { m_errors.Add(ex.ToString()); form.DialogResult = DialogResult.Cancel; }
				}));
				return;
			}
		}

		/// <summary>Queues the answer of the next modal window.</summary>
		public void Answer(Action<Form> answer)
		{
			m_answers.Enqueue(answer);
		}

		/// <summary>
		/// Runs the action, the answer going to the first modal window it opens; when it opens
		/// none, the answer goes with it.
		/// </summary>
		public void Answer(Action<Form> answer, Action action)
		{
			Action<Form> once = delegate(Form form) { answer(form); };
			Answer(once);
			try { action(); }
			finally
			{
				if (m_answers.Contains(once))
					m_answers = new Queue<Action<Form>>(m_answers.Where(a => !ReferenceEquals(a, once)));
			}
			Application.DoEvents();
		}

		/// <summary>
		/// An answer that clicks the window's button of the given text, or closes the window when
		/// text is null; seen gets the window's title and type, e.g. "Confirm Save Dirty|MessageBoxForm".
		/// </summary>
		public static Action<Form> Press(string text, Action<string> seen)
		{
			return delegate(Form form)
			{
				seen(form.Text + "|" + form.GetType().Name);
				if (text == null) form.Close();
				else FindButton(form, text).PerformClick();
			};
		}

		private static Button FindButton(Control parent, string text)
		{
			foreach (Control c in parent.Controls)
			{
				if (c is Button && c.Text.Replace("&", "") == text) return (Button)c;
				Button b = FindButton(c, text);
				if (b != null) return b;
			}
			return null;
		}
	}
}
