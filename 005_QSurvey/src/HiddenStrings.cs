// Stand-ins for the obfuscator's hidden-string decryptors that 005's files call (README
// "Stand-ins"). They decode nothing: each hands back its argument as text, so a name built
// from one is the same wherever it is built, but a job that needs the hidden text itself (SQL,
// file patterns, upload codes, selection kinds) is limited (README).
namespace SuE2vCbawhOowkovDA
{
    internal static class B4eSPuE92vRcdUdF5N
    {
        // FrmRealTimeSet's control names, texts and list items.
        internal static string E9VEmTJ6Q(int id)
        {
            return id.ToString();
        }
    }
}

namespace QUADATIACrypto
{
    internal static class Crypto
    {
        // FrmDiffWork.DemoAndBackup.cs: the backup database's names, queries and the screenshot folder.
        internal static string E9VEmTJ6Q(string text)
        {
            return text;
        }
    }
}

namespace Ln
{
    internal static class EditPrj
    {
        // FrmDiffWork.ReceiverEvents.cs: the GIS upload's object and answer codes and date formats.
        internal static string L(string text)
        {
            return text;
        }
    }
}

namespace CSharpAlgorithmLib
{
    internal static class _CSharpClass
    {
        // FrmDiffWork.RecordMenus.cs: selection kinds, sign separators and messages.
        internal static string FormEncription(int id, bool flag)
        {
            return id.ToString();
        }
    }
}

namespace QSurvey
{
    internal static class Security
    {
        // FrmDiffWork.MapMouse.cs: the selection kinds and the detail file's name marks.
        internal static string AS(string text)
        {
            return text;
        }
    }
}
