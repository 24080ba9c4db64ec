// Stand-in for the obfuscator's hidden-string table that StartupNotice reads its text from
// (README "Stand-ins"). It decodes nothing: it hands back the number as text.
namespace Notifications
{
	internal static class MessageTexts
	{
		internal static string E9VEmTJ6Q(int id)
		{
			return id.ToString();
		}
	}
}
