namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// A type that CustomBinaryFormatter can write and read: it writes its own fields and reads them
    /// back in the same order.
    /// </summary>
    public interface ICustomBinarySerializable
    {
        void WriteDataTo(CustomBinaryWriter writer);
        void SetDataFrom(CustomBinaryReader reader);
    }
}
