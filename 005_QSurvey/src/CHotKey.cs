/*
 * Routes key-up presses on a WinForms control to handlers looked up in a dictionary keyed by Keys.
 * The constructor attaches the key handler to the host and, when global is true, also to every
 * ancestor and every nested child, so a press handled by any of them triggers the same lookup. A
 * match is invoked only when its value is an EventHandler, and the host is always passed as
 * sender. When the host or an ancestor is disposed, the handlers are detached from each control
 * recorded in hostTree. Callers fill HotKeyMap after construction.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QSurvey
{
    /// <summary>
    /// QSurvey快捷建管理类
    /// </summary>
    public class CHotKey
    {
        /// <summary>
        /// The live map is returned, so entries added after construction take effect on the next
        /// key up; a key may be a bare key code or a code OR'd with modifiers, such as Keys.Control
        /// | Keys.S.
        /// </summary>
        public Dictionary<Keys, Object> HotKeyMap
        {
            get
            {
                return this.hotKeyMap;
            }
        }
        Dictionary<Keys, Object> hotKeyMap = new Dictionary<Keys, object>();
        /// <summary>
        /// Index 0 is always the host: it is the sender given to handlers, and the whole list
        /// drives unsubscription on disposal.
        /// </summary>
        List<Control> hostTree = new List<Control>();

        public CHotKey(Control Host, bool global)
        {
            if (Host == null)
                throw new Exception(Properties.Resources.CHotKey_CreateShortCut_Fail);
            hostTree.Add(Host);
            Host.KeyUp += new KeyEventHandler(Host_KeyUp);
            hostTree[0].Disposed += new EventHandler(Host_Disposed);

            if (global)
            {
                // 注册父控制器的快键
                registerParent(Host);
                // 注册子控制器的快键
                registerChildren(Host);
            }
        }

        void Host_Disposed(object sender, EventArgs e)
        {
            foreach (Control ctl in hostTree)
            {
                if (ctl != null)
                {
                    try
                    {
                        ctl.Disposed -= new EventHandler(Host_Disposed);
                        ctl.KeyUp -= new KeyEventHandler(Host_KeyUp);
                    }
                    catch
                    {
                    }
                }
            }
        }

        void Host_KeyUp(object sender, KeyEventArgs e)
        {
            Object Event = null;
            // The bare key code is tried first, so an entry for S fires even on Ctrl+S; with only
            // Control|S mapped, Ctrl+S misses here and matches in the second lookup.
            if (hotKeyMap.ContainsKey(e.KeyCode))
            {
                Event = hotKeyMap[e.KeyCode];
            }
            else if (hotKeyMap.ContainsKey(e.KeyCode | e.Modifiers))
            {
                Event = hotKeyMap[e.KeyCode | e.Modifiers];
            }
            else
            {
                return;
            }

            // Values that are not EventHandler are ignored silently.
            if (Event is EventHandler)
                (Event as EventHandler).Invoke(hostTree[0], new EventArgs());
        }

        // 注册父系
        void registerParent(Control Host)
        {
            // Climbs from the host's parent up to the top-level control, subscribing each ancestor
            // to both key-up and disposal.
            for (Control parent = Host; parent.Parent != null; parent = parent.Parent)
            {
                parent.Parent.KeyUp += new KeyEventHandler(this.Host_KeyUp);
                parent.Parent.Disposed += new EventHandler(this.Host_Disposed);
                hostTree.Add(parent);
            }
        }

        void registerChildren(Control host)
        {
            // Depth-first: a child's descendants are subscribed before the child itself, and only
            // KeyUp is attached, so disposing a child does not run Host_Disposed.
            foreach (Control ctl in host.Controls)
            {
                if (ctl.Controls.Count > 0)
                {
                    this.registerChildren(ctl);
                }
                ctl.KeyUp += new KeyEventHandler(this.Host_KeyUp);
                hostTree.Add(ctl);
            }
        }
    }
}

namespace QUADATIA.UI.Control
{
    /// <summary>
    /// FrmGpsSet's name for CHotKey.
    /// </summary>
    public class CHotKey : QSurvey.CHotKey
    {
        /// <summary>
        /// Passes both arguments unchanged to the base constructor.
        /// </summary>
        public CHotKey(System.Windows.Forms.Control Host, bool global) : base(Host, global)
        {
        }
    }
}
