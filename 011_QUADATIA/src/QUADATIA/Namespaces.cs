// Namespaces that 011's files import (StorePointCollection and TSPPoint: QUADATIA.Result.Data;
// TSRawData: QUADATIA.DataGeometry) and use none of the types of.
namespace QUADATIA.Result.Data
{
}

namespace QUADATIA.DataGeometry
{
}

// Namespaces that 005's files import beside QUADATIA.CoordLib (CDtlOprFuc and
// MyRecordGPSCoordInfo: CoordLib; FrmDiffWork.SelectionMenus: QUADATIA.CoordLib.Locations) and use none of the
// types of.
namespace CoordLib
{
}

namespace QUADATIA.CoordLib.Locations
{
}
