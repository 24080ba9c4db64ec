// Stand-in for OpenNETCF.IO.Serial, the Windows CE serial-port library under the communication
// library's NetCFSerialPort: only the members NetCFSerialPort calls, written from its calls and
// run over System.IO.Ports.SerialPort.
using System;
using System.IO.Ports;

namespace OpenNETCF.IO.Serial
{
	/// <summary>Baud rate; the callers cast the baud number to it.</summary>
	public enum BaudRates
	{
	}

	public class BasicPortSettings
	{
		public BaudRates BaudRate = (BaudRates)9600;
	}

	public class Port
	{
		public delegate void CommEvent();

		public event CommEvent DataReceived;

		readonly SerialPort port = new SerialPort();
		BasicPortSettings settings = new BasicPortSettings();

		/// <summary>Most bytes one read of Input hands back; 0 takes all that wait.</summary>
		public int InputLen;

		public Port(string portName)
		{
			port.PortName = portName;
			port.DataReceived += delegate (object sender, SerialDataReceivedEventArgs e)
			{
				CommEvent handler = DataReceived;
				if (handler != null)
					handler();
			};
		}

		public string PortName
		{
			get { return port.PortName; }
			set { port.PortName = value; }
		}

		public BasicPortSettings Settings
		{
			get { return settings; }
			set
			{
				settings = value;
				port.BaudRate = (int)value.BaudRate;
			}
		}

		public bool RTSEnable
		{
			get { return port.RtsEnable; }
			set { port.RtsEnable = value; }
		}

		/// <summary>Bytes that must wait before DataReceived is raised; kept only, since the data
		/// pump raises it for every arrival (Mono's SerialPort cannot set a threshold).</summary>
		public int RThreshold = 1;

		public bool IsOpen
		{
			get { return port.IsOpen; }
		}

		public bool Open()
		{
			port.BaudRate = (int)settings.BaudRate;
			port.Open();
			SerialDataPump.Start(port);
			return port.IsOpen;
		}

		public bool Close()
		{
			port.Close();
			return !port.IsOpen;
		}

		public int InBufferCount
		{
			get { return port.IsOpen ? port.BytesToRead : 0; }
		}

		/// <summary>Takes the waiting bytes (at most InputLen) from the port.</summary>
		public byte[] Input
		{
			get
			{
				int count = InBufferCount;
				if (InputLen > 0 && count > InputLen)
					count = InputLen;
				byte[] data = new byte[count];
				int n = count > 0 ? port.Read(data, 0, count) : 0;
				if (n < count)
					Array.Resize(ref data, n);
				return data;
			}
		}

		/// <summary>Writes the bytes to the port.</summary>
		public byte[] Output
		{
			set { port.Write(value, 0, value.Length); }
		}
	}
}
