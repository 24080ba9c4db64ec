// Namespaces that 011's files import (StorePointCollection and TSPPoint: QUADATIA.Result.Data;
// TSRawData: QUADATIA.DataGeometry) and use none of the types of.
namespace QUADATIA.Result.Data
{
}

namespace QUADATIA.DataGeometry
{
}
