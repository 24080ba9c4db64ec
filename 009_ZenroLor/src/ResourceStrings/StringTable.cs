// Stand-in for the obfuscator's hidden-string table (ResourceStrings.StringTable, with its helper
// namespace fktTVd25njXnrDVhs7). The shipped build decrypts text by id here; this stand-in decodes
// nothing and hands back the id as text. A name built from it is the same on write and on read, but
// any job that needs the hidden text itself (SQL, connection strings, formats) is limited (README).
namespace ResourceStrings
{
    internal static class StringTable
    {
        public static string GetString(int id)
        {
            return fktTVd25njXnrDVhs7.HiddenText.Of(id);
        }

        public static string Get(int id)
        {
            return fktTVd25njXnrDVhs7.HiddenText.Of(id);
        }

        public static string T4jZ0Mmlp(int id)
        {
            return fktTVd25njXnrDVhs7.HiddenText.Of(id);
        }
    }
}

namespace fktTVd25njXnrDVhs7
{
    internal static class HiddenText
    {
        /// <summary>Decodes nothing: the id itself, as text.</summary>
        public static string Of(int id)
        {
            return id.ToString();
        }
    }
}
