// Stand-in for the obfuscator's string decryptor that ctlConnectSet reads its model and port
// names, file names, patterns and control names from (README "Stand-ins"). It
// decodes nothing: it hands back the text it is given.
namespace QUADATIA.CommunicationLibrary
{
    internal static class t
    {
        internal static string M(string s)
        {
            return s;
        }
    }
}
