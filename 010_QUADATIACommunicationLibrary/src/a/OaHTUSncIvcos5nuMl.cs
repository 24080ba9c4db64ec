// Stand-in for the obfuscator's string table that the communication library reads its resource
// keys (Properties/Resources.cs) and receiver command texts (ProtocolQuadatiaGps) from
// (README "Stand-ins"). It decodes nothing: it hands back the number it is given,
// as text.
namespace a
{
    internal static class OaHTUSncIvcos5nuMl
    {
        internal static string TCr9I5C55(int id)
        {
            return id.ToString();
        }
    }
}
