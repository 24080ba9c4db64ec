// Stand-in for the serial driver's receive notification. On Windows and Windows CE a SerialPort
// raises DataReceived by itself; Mono's SerialPort never raises it. Started once after Open, this
// watches the open port and raises the port's own DataReceived whenever more bytes are waiting,
// as the driver would. Off Mono it does nothing.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Reflection;
using System.Threading;

namespace System.IO.Ports
{
	public static class SerialDataPump
	{
		static readonly List<SerialPort> pumping = new List<SerialPort>();

		public static void Start(SerialPort port)
		{
			if (Type.GetType("Mono.Runtime") == null)
				return;
			lock (pumping)
			{
				if (pumping.Contains(port))
					return;
				pumping.Add(port);
			}
			MethodInfo raise = typeof(SerialPort).GetMethod("OnDataReceived", BindingFlags.NonPublic | BindingFlags.Instance,
				null, new Type[] { typeof(SerialDataReceivedEventArgs) }, null);
			object args = Activator.CreateInstance(typeof(SerialDataReceivedEventArgs), BindingFlags.NonPublic | BindingFlags.Instance,
				null, new object[] { SerialData.Chars }, null);
			Thread thread = new Thread(delegate ()
			{
				int last = 0, same = 0;
				try
				{
					while (port.IsOpen)
					{
						int count = port.BytesToRead;
						// Bytes that wait in an unchanged number are raised for again every tenth
						// round: they may be new ones, as many as those the handler took.
						if (count > 0 && (count != last || ++same % 10 == 0))
						{
							try
							{
								raise.Invoke(port, new object[] { args });
							}
							catch (TargetInvocationException)
							{
							}
							int after = port.IsOpen ? port.BytesToRead : 0;
							// When the waiting bytes changed while the handler ran (it read some,
							// or more came in), what waits now is raised for on the next round.
							count = after == count ? after : 0;
						}
						last = count;
						Thread.Sleep(20);
					}
				}
				catch (Exception)
				{
				}
				lock (pumping)
					pumping.Remove(port);
			});
			thread.IsBackground = true;
			thread.Start();
		}
	}
}
