// Stand-in for the obfuscator's string decryptor of the communication library (010): its hidden
// resource keys and receiver command heads are numbers passed to TCr9I5C55. It decodes nothing and
// hands back its argument as text (shared/PLAN.md, hidden strings).
namespace a
{
	public static class OaHTUSncIvcos5nuMl
	{
		public static string TCr9I5C55(int n)
		{
			return n.ToString();
		}
	}
}
