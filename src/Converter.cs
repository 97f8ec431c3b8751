using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// Static class with procedures utilized to convert generic objects to and from binary formats
    /// and files.
    /// </summary>
    public class Converter
    {
        private Converter()
        {
        }

        /// <summary>
        /// Converts a generic object into its binary (byte) equivalent.
        /// </summary>
        public static byte[] ToBytes(object obj)
        {
            byte[] bytes = null;

            using (MemoryStream stream = new MemoryStream())
            {
                IFormatter formatter = new BinaryFormatter();

                formatter.Serialize(stream, obj);
                bytes = stream.ToArray();
            }

            return bytes;
        }

        /// <summary>
        /// Converts a binary (byte) representation back into its original object.
        /// </summary>
        public static T FromBytes<T>(byte[] bytes)
        {
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                IFormatter formatter = new BinaryFormatter();
                return (T)formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// Converts and stores an object to the file specfied through a file path.
        /// </summary>
        public static void ToFile(object obj, string fullPath)
        {
            using (FileStream stream = new FileStream(fullPath, FileMode.Create))
            {
                IFormatter formatter = new BinaryFormatter();

                formatter.Serialize(stream, obj);
            }
        }

        /// <summary>
        /// Gets and converts an object stored within a file to its original form.
        /// </summary>
        public static T FromFile<T>(string fullPath)
        {
            using (FileStream stream = new FileStream(fullPath, FileMode.Open))
            {
                IFormatter formatter = new BinaryFormatter();
                return (T)formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// Gets and converts an object stored within a file to its original form.
        /// </summary>
        public static object FromFile(string fullPath)
        {
            object obj = null;

            using (FileStream stream = new FileStream(fullPath, FileMode.Open))
            {
                BinaryFormatter formatter = new BinaryFormatter();

                obj = formatter.UnsafeDeserialize(stream, null);
            }

            return obj;
        }

        /// <summary>
        /// Converts and stores a byte array to the file specfied through a file path.
        /// </summary>
        public static void SaveBytesToFile(byte[] bytes, string fullPath)
        {
            using (FileStream stream = new FileStream(fullPath, FileMode.Create))
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }
    }
}
