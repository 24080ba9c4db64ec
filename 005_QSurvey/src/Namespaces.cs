// Namespaces that 005's CGbParas imports and uses none of the types of.
namespace QUADATIA.GaussCoorSys
{
}

namespace GpsMessageDecode
{
}

namespace QUADATIATools
{
}

namespace QUADATIA.New.VectorData
{
}

// Namespaces that 005's screens import and use none of the types of (FrmDiffWork's parts, the
// forms beside it).
namespace BlueToothLib { }
namespace CGeoObj { }
namespace CS { }
namespace CSharpAlg { }
namespace CSharpAlgorithmLib.SmoothFilter.Alogrithm { }
namespace ColorDialogCE { }
namespace CommonType { }
namespace CoordSet.DotSpatial.Projections.ProjectionSystem { }
namespace GisRoverGPS { }
namespace MP3_Player { }
namespace QSurvey.Common { }
namespace QSurvey.CoordManage { }
namespace QSurvey.CoordTrans { }
namespace QSurvey.Data { }
namespace QSurvey.Encode { }
namespace QSurvey.FileManage { }
namespace QSurvey.Main.BottomTools { }
namespace QSurvey.Main.FarTools { }
namespace QSurvey.Main.HomeTools { }
namespace QSurvey.Main.Misc { }
namespace QSurvey.Main.NearTools { }
namespace QSurvey.Main.TopTools { }
namespace QSurvey.Measure { }
namespace QSurvey.Set { }
namespace QSurvey.Utilities { }
namespace QUADATIA.Common { }
namespace QUADATIA.CommunicationLibrary.Aces { }
namespace QUADATIA.Core.CommonData { }
namespace QUADATIA.Core.NativeData { }
namespace QUADATIA.CSharpAlgorithmLib { }
namespace QUADATIA.GISLayer { }
namespace QUADATIA.GpsCommon { }
namespace QUADATIA.Main.TopTools { }
namespace QUADATIA.MsgBox { }
namespace QUADATIA.OCX { }
namespace QUADATIA.QUADATIAConstant { }
namespace QUADATIA.RoverEngineCom.Struct { }
namespace QUADATIA.Struct { }
namespace QUADATIA.Symbol { }
namespace QUADATIA.Tilt { }
namespace QUADATIA.VectorDataIO { }
namespace QUADATIA.WinAPI { }
namespace QUADATIACommLib { }
namespace QUADATIACore.ZVWin32 { }
namespace QUADATIAGeoToolboxEngineProject.CoreEngine { }
namespace QUADATIAPublic { }
namespace QUADATIA_FourSurvey.FrmCommon { }
namespace QUADATIA_FourSurvey.GISFormDialogCE { }
namespace QUADATIA_VectorDataIO { }
namespace ScreenSwitch.Functions { }
namespace ZHDGPSAlgorithmLib { }
namespace ExifLib { }
namespace QUADATIA.Core { }
namespace CoordSet.DotSpatial.Projections { }
namespace OpenNETCF.Threading { }
namespace OpenNETCF.Windows.Forms { }
