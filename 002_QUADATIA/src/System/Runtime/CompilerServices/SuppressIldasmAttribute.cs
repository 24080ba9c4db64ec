/*
 * Declares an empty sealed attribute type in System.Runtime.CompilerServices.
 */
using System;

namespace System.Runtime.CompilerServices
{
    public sealed class SuppressIldasmAttribute : Attribute { }
}
