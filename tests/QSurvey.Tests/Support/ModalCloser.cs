using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GpsCommon;

namespace QSurvey.Tests
{
	/// <summary>
	/// Answers the modal windows the code opens, as a user would: a message box with its last
	/// button (Cancel, No or OK), or its first when its text is Yes; the work screens with their
	/// own close button (picClose_Click, run after the tick so that the timer answers what it
	/// asks), which lets go of the receiver, and closed when still open a second later; any other
	/// dialog by closing it. Each window is noted once,
	/// as "Type: text". At the end the receiver's subscribers, which screens closed here may
	/// leave behind, are dropped.
	/// </summary>
	internal sealed class ModalCloser : IDisposable
	{
		public readonly List<string> Seen = new List<string>();
		/// <summary>The message texts answered with the first button (Yes or OK).</summary>
		public readonly List<string> YesTo = new List<string>();
		public string Yes { set { YesTo.Clear(); YesTo.Add(value); } }
		/// <summary>Answers a dialog itself (true), at each tick while it is open, before the closer does.</summary>
		public Func<Form, bool> Answer;
		/// <summary>Answers a window itself when it gives true (asked once, when first seen); the closer then leaves it.</summary>
		public Func<Form, bool> AnswerOnce;
		readonly Dictionary<Form, int> ticks = new Dictionary<Form, int>();
		readonly HashSet<Form> answered = new HashSet<Form>();
		readonly Timer timer = new Timer { Interval = 200 };

		public ModalCloser()
		{
			timer.Tick += delegate
			{
				Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && f.IsHandleCreated && !answered.Contains(f));
				if (top == null) return;
				bool box = top.GetType().Name == "MessageBoxForm";
				string text = box ? Reflect.Get<string>(top, "msgbox_text") : top.Text;
				int seen;
				ticks.TryGetValue(top, out seen);
				ticks[top] = ++seen;
				if (seen == 1) Seen.Add(top.GetType().Name + ": " + text);
				if (seen == 1 && AnswerOnce != null && AnswerOnce(top)) { answered.Add(top); return; }
				if (box)
				{
					Button[] buttons = top.Controls.OfType<Button>().Where(b => b.Visible).OrderBy(b => b.Left).ToArray();
					(YesTo.Contains(text) ? buttons.First() : buttons.Last()).PerformClick();
				}
				else if (Answer != null && Answer(top)) { }
				else if (seen == 1 && (top is FrmDiffWork || top is FrmStaticWork))
					top.BeginInvoke((MethodInvoker)delegate { Reflect.Click(top, "picClose_Click"); });
				else if (seen == 1 || seen > 5) top.Close();
			};
			timer.Start();
		}

		public int Saw(string type)
		{
			return Seen.Count(s => s.StartsWith(type + ":"));
		}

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
