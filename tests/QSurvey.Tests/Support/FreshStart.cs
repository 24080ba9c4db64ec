namespace QSurvey.Tests
{
	/// <summary>
	/// A test of the program's screens starts from the program's shared state (CGbParas) as the
	/// program starts with it, whatever the tests before it left there (the map's view, the first
	/// position's centring, paths, the receiver model).
	/// </summary>
	public abstract class FreshStart
	{
		protected FreshStart()
		{
			typeof(CGbParas).TypeInitializer.Invoke(null, null);
		}
	}
}
