using System;
using System.Media;

namespace QUADATIA.Win32
{
	/// <summary>
	/// 播放提示音（wav）：收点、放样到位、关闭作业时的声音。
	/// Play starts the file and returns at once; a file that cannot be played is passed over
	/// silently, as the device's sound call reports failure without stopping the caller.
	/// </summary>
	public class MySoundPlayer
	{
		private static SoundPlayer m_player;

		public static void Play(string fileName)
		{
			Stop();
			try
			{
				m_player = new SoundPlayer(fileName);
				m_player.Play();
			}
			catch (Exception)
			{
				m_player = null;
			}
		}

		public static void Stop()
		{
			if (m_player != null)
			{
				m_player.Stop();
				m_player = null;
			}
		}
	}
}
