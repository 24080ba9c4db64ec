using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GpsCommon;

namespace QSurvey.Tests
{
	/// <summary>
	/// Answers the modal windows the code opens: a dialog by the next action queued for its type
	/// (run once), a message box with its first button when its text is in Yes, else its last;
	/// any other window, or one still open 3 s later, by closing it. Each window is noted as
	/// "Type: text". At the end the open windows are disposed and the shared receiver's
	/// subscribers dropped.
	/// </summary>
	internal sealed class Dialogs : IDisposable
	{
		public readonly List<string> Seen = new List<string>();
		public readonly HashSet<string> Yes = new HashSet<string>();
		readonly Queue<KeyValuePair<string, Action<Form>>> actions = new Queue<KeyValuePair<string, Action<Form>>>();
		readonly Dictionary<Form, int> ticks = new Dictionary<Form, int>();
		readonly Timer timer = new Timer { Interval = 100 };

		public Dialogs()
		{
			timer.Tick += delegate
			{
				Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && f.IsHandleCreated);
				if (top == null) return;
				int seen;
				ticks.TryGetValue(top, out seen);
				ticks[top] = ++seen;
				if (seen == 30) top.Close();
				if (seen != 1) return;
				bool box = top.GetType().Name == "MessageBoxForm";
				string text = box ? Reflect.Get<string>(top, "msgbox_text") : top.Text;
				Seen.Add(top.GetType().Name + ": " + text);
				if (box)
				{
					Button[] buttons = top.Controls.OfType<Button>().Where(b => b.Visible).OrderBy(b => b.Left).ToArray();
					(Yes.Contains(text) ? buttons.First() : buttons.Last()).PerformClick();
				}
				else if (actions.Count > 0 && actions.Peek().Key == top.GetType().Name)
				{
					Action<Form> act = actions.Dequeue().Value;
					top.BeginInvoke((MethodInvoker)delegate { act(top); });
				}
				else top.Close();
			};
			timer.Start();
		}

		/// <summary>Queues what to do with the next dialog of this type.</summary>
		public void On(string type, Action<Form> act)
		{
			actions.Enqueue(new KeyValuePair<string, Action<Form>>(type, act));
		}

		public bool AllDone { get { return actions.Count == 0; } }

		public void Dispose()
		{
			timer.Stop();
			timer.Dispose();
			foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
				f.Dispose();
			foreach (string e in new string[] { "ReceivePosition", "ReceiveTime", "ReceiveDop", "ReceiveEphemeris", "RecevieOrginData" })
				Reflect.Set(GpsOperate.Instance, e, null);
		}
	}
}
