namespace QSurvey.Tests
{
	/// <summary>
	/// A test of the program's screens starts from the program's shared state (CGbParas) as the
	/// program starts with it, whatever the tests before it left there (the map's view, the first
	/// position's centring, paths, the receiver model), and with the static data port closed, which
	/// the screens open once and keep (an earlier test's port is another pseudo-terminal). The track
	/// files go to a folder of the test's own: the program's \System folder is at the file
	/// system's root here, which only root may write.
	/// </summary>
	public abstract class FreshStart
	{
		protected FreshStart()
		{
			typeof(CGbParas).TypeInitializer.Invoke(null, null);
			CGbParas.m_strTrackSavePath = PtyDevice.TempDir() + "/";
			GpsCommon.GpsStaticOperate.Instance.Close();
		}
	}
}
