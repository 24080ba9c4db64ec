// Namespaces that 008's BlueToothCom.cs imports and uses none of the types of.
namespace QUADATIAWin32
{
}
