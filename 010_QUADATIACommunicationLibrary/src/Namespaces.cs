// Namespaces that 010's files import (SatVisItem: QUADATIA.Basal, QUADATIA.UserManagement,
// QUADATIA.Registration, QUADATIA.GPSItem; QuadatiaRoverProperty: QUADATIA.CommunicationLibrary.RTK)
// and use none of the types of.
namespace QUADATIA.Basal
{
}

namespace QUADATIA.UserManagement
{
}

namespace QUADATIA.Registration
{
}

namespace QUADATIA.GPSItem
{
}

namespace QUADATIA.CommunicationLibrary.RTK
{
}
