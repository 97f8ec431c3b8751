/*
 * Round-trips records through CustomBinaryFormatter. The tests cover every value kind that
 * WriteObject handles, null arrays, a list and a dictionary, matching type ids on both sides, and
 * seeking to an object by its index through an index stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using PELDEBEX.Library.CommonLibrary;
using Xunit;

namespace PELDEBEX.Library.CommonLibrary.Tests
{
    public class CustomBinaryFormatterTests
    {
        /// <summary>
        /// WriteDataTo writes a count followed by each value, then the remaining fields.
        /// SetDataFrom must read them back in exactly that order, since the stream holds no field
        /// names.
        /// </summary>
        private class Record : ICustomBinarySerializable
        {
            public object[] Values;
            public byte[] NullBytes;
            public char[] NullChars;
            public IList<int> List;
            public IDictionary<string, int> Map;

            public void WriteDataTo(CustomBinaryWriter writer)
            {
                writer.Write(Values.Length);
                foreach (object value in Values)
                    writer.WriteObject(value);
                writer.Write(NullBytes);
                writer.Write(NullChars);
                writer.Write(List);
                writer.Write(Map);
            }

            public void SetDataFrom(CustomBinaryReader reader)
            {
                Values = new object[reader.ReadInt32()];
                for (int i = 0; i < Values.Length; i++)
                    Values[i] = reader.ReadObject();
                NullBytes = reader.ReadByteArray();
                NullChars = reader.ReadCharArray();
                List = reader.ReadList<int>();
                Map = reader.ReadDictionary<string, int>();
            }
        }

        private static Record Numbered(int number)
        {
            // Only Values is set; the arrays and collections stay null, and the record must still
            // serialize.
            return new Record { Values = new object[] { number } };
        }

        [Fact]
        public void Formatter_RoundTripsEveryKindItWrites()
        {
            // The values include extremes such as ulong.MaxValue and long.MinValue to check full
            // width, plus null and empty arrays. Version is not among the Defines names, so it
            // goes through the path for other types.
            var record = new Record
            {
                Values = new object[]
                {
                    true, (byte)200, (ushort)60000, 4000000000u, ulong.MaxValue, (sbyte)-5, (short)-300, -70000, long.MinValue,
                    'z', 1.5f, 2.25d, 12.34m, "text", null, new DateTime(2026, 12, 13, 1, 2, 3), Guid.NewGuid(),
                    new byte[] { 1, 2, 3 }, new byte[0], new[] { 'a', 'b' }, new char[0], new Version(1, 2, 3)
                },
                List = new List<int> { 5, 6 },
                Map = new Dictionary<string, int> { { "one", 1 }, { "two", 2 } }
            };
            var formatter = new CustomBinaryFormatter();
            // The id 7 is written into the stream. A reader needs Record registered under the same
            // id, and here the same formatter does the reading.
            formatter.Register<Record>(7);
            var stream = new MemoryStream();

            formatter.Serialize(stream, record);
            stream.Position = 0;
            var back = (Record)formatter.Deserialize(stream);

            Assert.Equal(record.Values, back.Values);
            Assert.Null(back.NullBytes);
            Assert.Null(back.NullChars);
            Assert.Equal(record.List, back.List);
            Assert.Equal(record.Map, back.Map);
            // Reading must use up the stream exactly, so any kind that writes more bytes than it
            // reads fails here.
            Assert.Equal(stream.Length, stream.Position);
        }

        [Fact]
        public void UnregisteredTypeAndUnknownTypeId_Throw()
        {
            var writing = new CustomBinaryFormatter();
            var stream = new MemoryStream();
            // Serializing a type that has no registered id throws.
            Assert.Throws<SerializationException>(() => writing.Serialize(stream, Numbered(1)));

            writing.Register<Record>(1);
            writing.Serialize(stream, Numbered(1));
            stream.Position = 0;
            var reading = new CustomBinaryFormatter();
            reading.Register<Record>(2);
            // The reader knows Record only as id 2, so the id 1 in the stream is unknown to it.
            Assert.Throws<SerializationException>(() => reading.Deserialize(stream));
        }

        // 1000 objects end on the every-1000 flush of the index buffer; Close must not lose the last offset.
        [Theory]
        [InlineData(5)]
        [InlineData(1000)]
        public void MoveTo_LandsOnTheObjectOfThatIndex(int count)
        {
            var index = new MemoryStream();
            // The index stream given here receives the position of each serialized object, and
            // MoveTo later reads it to seek.
            var formatter = new CustomBinaryFormatter(index);
            formatter.Register<Record>(1);
            var stream = new MemoryStream();
            for (int i = 0; i < count; i++)
                formatter.Serialize(stream, Numbered(i));
            formatter.Close();

            // Seeking to the first, the last and a middle index, out of order, shows that MoveTo
            // does not depend on where the stream was left.
            foreach (int i in new[] { 0, count - 1, count / 2 })
            {
                formatter.MoveTo(stream, i);
                Assert.Equal(i, ((Record)formatter.Deserialize(stream)).Values[0]);
            }
        }
    }
}
