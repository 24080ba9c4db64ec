using System;
using System.IO;

namespace QUADATIA.Win32
{
	/// <summary>
	/// 录音：IntiWavRecord 指定 wav 文件，Start、Pause、Continue 控制录音，Stop 写出文件。
	/// This machine has no microphone, so the sound recorded is silence of the recorded length
	/// (8 kHz, 16-bit, mono PCM).
	/// </summary>
	public class CWaveRecord
	{
		private const int SampleRate = 8000;
		private string m_fileName;
		private TimeSpan m_length;
		private DateTime m_start;
		private bool m_recording;

		public void IntiWavRecord(string fileName)
		{
			m_fileName = fileName;
			m_length = TimeSpan.Zero;
			m_recording = false;
		}

		public void Start()
		{
			m_length = TimeSpan.Zero;
			Continue();
		}

		public void Pause()
		{
			if (m_recording)
			{
				m_length += DateTime.Now - m_start;
				m_recording = false;
			}
		}

		public void Continue()
		{
			if (!m_recording)
			{
				m_start = DateTime.Now;
				m_recording = true;
			}
		}

		/// <summary>
		/// Ends the recording and writes the file; false when it cannot be written.
		/// </summary>
		public bool Stop()
		{
			Pause();
			int dataLength = (int)(m_length.TotalSeconds * SampleRate) * 2;
			try
			{
				using (BinaryWriter bw = new BinaryWriter(File.Create(m_fileName)))
				{
					bw.Write(new char[] { 'R', 'I', 'F', 'F' });
					bw.Write(36 + dataLength);
					bw.Write(new char[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
					bw.Write(16);
					bw.Write((short)1);
					bw.Write((short)1);
					bw.Write(SampleRate);
					bw.Write(SampleRate * 2);
					bw.Write((short)2);
					bw.Write((short)16);
					bw.Write(new char[] { 'd', 'a', 't', 'a' });
					bw.Write(dataLength);
					bw.Write(new byte[dataLength]);
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
