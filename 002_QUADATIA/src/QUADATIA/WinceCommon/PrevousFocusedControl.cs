/*
 * Tracks which control last lost focus by hooking one shared LostFocus handler onto a host control
 * and every descendant, recording the sender in PrevousControl.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QUADATIA.WinceCommon
{
	
	public class PrevousFocusedControl{
		
		private Control _prevousControl = null;
		
		private List<Control> _controlList = new List<Control>();
		
		private EventHandler _LostFocusImplement;
		
		public PrevousFocusedControl ()
		{
			// Keeping one delegate instance lets UnRegist's -= remove exactly the handler that was
			// added.
			_LostFocusImplement = new EventHandler(Control_Leave);
		}
		
		public Control PrevousControl{
			set{
				_prevousControl = value;
			}
			get{
				return _prevousControl;
			}
		}

		/// <summary>
		/// Only controls present at call time are hooked; children added later are not tracked.
		/// </summary>
		public void Regist(Control host)
		{
			RegistChild(host);
			_controlList.Add(host);
			host.LostFocus += _LostFocusImplement ;
		}
		
		/// <summary>
		/// Detaches the handler from every recorded control; the list itself is kept.
		/// </summary>
		public void UnRegist(){
			foreach(Control cont in _controlList )
			{
				cont.LostFocus -= _LostFocusImplement;
			}
		}
		
		private void RegistChild(Control childControl)
		{
			foreach(Control cont in childControl.Controls )
			{
				_controlList.Add(cont);
				cont.LostFocus += _LostFocusImplement ;
				if (cont.Controls.Count >0)
					RegistChild(cont);
			}
		}
		
		void Control_Leave(object sender, EventArgs e)
		{
			if (sender == null)
				return ;
			if (! (sender is Control))
				return ;
			// The control losing focus is the one that was focused just before the next one.
			_prevousControl = sender as Control;
		}
	}
}
