// Stand-in for the obfuscator's string table that TSStorePoint reads its texts from (README
// "Stand-ins"). It decodes nothing: it hands back the number it is given, as text.
namespace kKeh4jCh3ucnBRCLJk
{
    internal static class yUAt3oKqNnskUBmCgX
    {
        internal static string kEA9MqQTs(int id)
        {
            return id.ToString();
        }
    }
}
