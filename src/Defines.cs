/*
 * Gives one Type.Name constant for each BinaryObjectType kind except nullType and otherType, 18 in
 * all. A value's type name is matched against these, so each string must equal the Name the
 * runtime reports exactly, including its case.
 */
namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// Type.Name of the types that CustomBinaryWriter.WriteObject writes without a BinaryFormatter.
    /// </summary>
    public static class Defines
    {
        public const string NAME_BOOLEAN = "Boolean";
        public const string NAME_BYTE = "Byte";
        public const string NAME_UINT16 = "UInt16";
        public const string NAME_UINT32 = "UInt32";
        public const string NAME_UINT64 = "UInt64";
        public const string NAME_SBYTE = "SByte";
        public const string NAME_INT16 = "Int16";
        public const string NAME_INT32 = "Int32";
        public const string NAME_INT64 = "Int64";
        public const string NAME_CHAR = "Char";
        public const string NAME_STRING = "String";
        public const string NAME_SINGLE = "Single";
        public const string NAME_DOUBLE = "Double";
        public const string NAME_DECIMAL = "Decimal";
        public const string NAME_DATETIME = "DateTime";
        public const string NAME_GUID = "Guid";
        /// <summary>
        /// Type.Name of an array is the element name followed by brackets, so byte and char arrays
        /// are matched here as Byte[] and Char[].
        /// </summary>
        public const string NAME_BYTEARRAY = "Byte[]";
        public const string NAME_CHARARRAY = "Char[]";
    }
}
