/*
 * Maps keys to handlers and calls a mapped EventHandler when a key is released on a host control.
 * When global is true, the same happens on any of the host's ancestors or descendants. Each of
 * these controls shares one KeyUp handler and is recorded in a list whose first entry is the host,
 * which is passed as the sender to every handler called. Disposal of the host or an ancestor
 * detaches the handlers from every listed control.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace QUADATIA.WinceCommon
{
    public class Accelerator
    {
        public Dictionary<Keys, object> HotKeyMap { get { return hotKeyMap; } }
        private Dictionary<Keys, object> hotKeyMap = new Dictionary<Keys, object>();
        private List<Control> hostTree = new List<Control>();

        public Accelerator(Control Host, bool global) 
        {
            if (Host == null)
                throw new Exception("构造函数参数不能为空！");
            hostTree.Add(Host);
            Host.KeyUp += new KeyEventHandler(Host_KeyUp);
            hostTree[0].Disposed += new EventHandler(Host_Disposed);
            if (global == true)
            { 
                registerParent(Host);
                registerChildren(Host);
            }
        }

        private void Host_Disposed(object sender, EventArgs e)
        {
            foreach (Control c in hostTree)
                if (c != null)
                {
                    try
                    {
                        c.Disposed -= Host_Disposed;
                        c.KeyUp -= Host_KeyUp;
                    }
                    catch { }
                }
        }

        private void Host_KeyUp(object sender, KeyEventArgs e)
        {
            object ret = null;
            // The bare key code is tried before the key joined with its modifiers, so an entry for
            // Keys.S also fires on Ctrl+S and hides any Ctrl|S entry.
            if (hotKeyMap.ContainsKey(e.KeyCode))
                ret = hotKeyMap[e.KeyCode];
            else if (hotKeyMap.ContainsKey(e.KeyCode | e.Modifiers))
                ret = hotKeyMap[e.KeyCode | e.Modifiers];
            else
                return;
            // Mapped values that are not an EventHandler are ignored without error.
            if (ret is EventHandler)
                (ret as EventHandler)(hostTree[0], new EventArgs());
        }

        private void registerParent(Control Host) 
        {
            // Climbs to the root, giving each ancestor both KeyUp and Disposed hooks so disposing
            // any of them unhooks everything.
            for (Control host = Host; host.Parent != null; host = host.Parent)
            {
                //注册父
                host.Parent.KeyUp += new KeyEventHandler(Host_KeyUp);
                host.Parent.Disposed += new EventHandler(Host_Disposed);
                hostTree.Add(host.Parent);
            }
        }

        private void registerChildren(Control host) 
        {
            foreach (Control c in host.Controls)
            {
                // Descends depth-first before hooking the child itself; descendants get KeyUp
                // only, not Disposed.
                if (c.Controls.Count > 0)
                    registerChildren(c);
                c.KeyUp += new KeyEventHandler(Host_KeyUp);
                hostTree.Add(c);
            }
        }
    }
}
