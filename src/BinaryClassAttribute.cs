using System;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// BinarySerializable Attribute
    /// </summary>
    public class BinaryClassAttribute : Attribute
    {
    }
}
