namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// The marker byte in front of each value that CustomBinaryWriter writes; each value equals the
    /// writer's TYPE_* constant for the same kind.
    /// </summary>
    public enum BinaryObjectType : byte
    {
        nullType = 0,
        boolType = 1,
        byteType = 2,
        uint16Type = 3,
        uint32Type = 4,
        uint64Type = 5,
        sbyteType = 6,
        int16Type = 7,
        int32Type = 8,
        int64Type = 9,
        charType = 10,
        stringType = 11,
        singleType = 12,
        doubleType = 13,
        decimalType = 14,
        dateTimeType = 15,
        guidType = 16,
        byteArrayType = 17,
        charArrayType = 18,
        otherType = 19
    }
}
