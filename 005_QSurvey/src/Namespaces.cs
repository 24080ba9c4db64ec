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
