using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QSurvey.Tests
{
	/// <summary>Answers the message boxes the code shows on this thread, as a user would.</summary>
	public static class MessageBoxes
	{
		/// <summary>
		/// Takes up what earlier tests left in this thread's window messages, before a modal loop
		/// runs: a quit posted by a program's Application.Exit would end the next dialog at once.
		/// </summary>
		public static void Settle()
		{
			Application.DoEvents();
		}

		/// <summary>Runs action, closing each message box it shows; gives their texts.</summary>
		public static List<string> Closed(Action action)
		{
			List<string> texts = new List<string>();
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += delegate
			{
				foreach (Form f in new ArrayList(Application.OpenForms))
					if (f.GetType().Name == "MessageBoxForm")
					{
						texts.Add(Reflect.Get<string>(f, "msgbox_text"));
						f.Close();
					}
			};
			timer.Start();
			Settle();
			try { action(); }
			finally { timer.Dispose(); }
			return texts;
		}
	}
}
