/*
 * Tests that setIcon rewrites a Shell Link shortcut file in place. Each test writes a starting
 * shortcut built by Link, calls setIcon, and compares the whole file byte for byte with a second
 * Link built with the icon location included. Every test instance has its own random .lnk path,
 * and Dispose deletes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using PELDEBEX.Library.CommonLibrary;
using Xunit;

namespace PELDEBEX.Library.CommonLibrary.Tests
{
    public class UpdateResourceTests : IDisposable
    {
        /// <summary>
        /// These are the LinkFlags bits the tests set; IsUnicode decides how StringData text is
        /// encoded.
        /// </summary>
        private const uint HasLinkTargetIDList = 0x01, HasName = 0x04, HasIconLocation = 0x40, IsUnicode = 0x80;

        private readonly string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".lnk");

        public void Dispose()
        {
            File.Delete(path);
        }

        /// <summary>
        /// A shortcut as the Shell Link format lays it out: the 0x4C-byte header, an optional ID
        /// list, the StringData entries and an empty ExtraData terminal block.
        /// </summary>
        private static byte[] Link(uint flags, byte[] idList, params string[] strings)
        {
            var bytes = new List<byte>();
            // The header opens with its own size, 0x4C.
            bytes.AddRange(BitConverter.GetBytes(0x4C));
            bytes.AddRange(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
            bytes.AddRange(BitConverter.GetBytes(flags));
            // The size (4), identifier (16) and flags (4) fill 24 bytes, so 52 zero bytes complete
            // the 0x4C-byte header.
            bytes.AddRange(new byte[0x4C - 24]);
            if (idList != null)
            {
                // The ID list is preceded by its byte count as a 16-bit value.
                bytes.AddRange(BitConverter.GetBytes((ushort)idList.Length));
                bytes.AddRange(idList);
            }
            foreach (string text in strings)
            {
                // The count is in characters: "My app" writes 6, followed by 12 bytes in Unicode
                // or 6 bytes in ASCII.
                bytes.AddRange(BitConverter.GetBytes((ushort)text.Length));
                bytes.AddRange(((flags & IsUnicode) != 0 ? Encoding.Unicode : Encoding.ASCII).GetBytes(text));
            }
            // Four zero bytes form the empty ExtraData terminal block.
            bytes.AddRange(new byte[4]);
            return bytes.ToArray();
        }

        [Fact]
        public void SetIcon_AddsTheIconLocationToTheShortcut()
        {
            File.WriteAllBytes(path, Link(HasName | IsUnicode, null, "My app"));

            new UpdateResource(path).setIcon(@"C:\icons\app.ico");

            // Expected result: the HasIconLocation bit is set and the icon path is appended after
            // the name string.
            Assert.Equal(Link(HasName | HasIconLocation | IsUnicode, null, "My app", @"C:\icons\app.ico"), File.ReadAllBytes(path));
        }

        [Fact]
        public void SetIcon_ReplacesAnIconLocationInItsPlace()
        {
            var idList = new byte[] { 4, 0, 9, 9, 0, 0 };
            // An ID list sits before the strings, so setIcon must skip it by its size prefix and
            // leave it unchanged.
            File.WriteAllBytes(path, Link(HasLinkTargetIDList | HasName | HasIconLocation | IsUnicode, idList, "My app", "old.ico"));
            // The new name has 16 characters where the old one had 7, so the file grows and the
            // bytes after it must shift.
            new UpdateResource(path).setIcon("a-longer-new.ico");
            Assert.Equal(Link(HasLinkTargetIDList | HasName | HasIconLocation | IsUnicode, idList, "My app", "a-longer-new.ico"), File.ReadAllBytes(path));

            // Without IsUnicode the strings are ASCII, and the added icon path must be ASCII too.
            File.WriteAllBytes(path, Link(HasName, null, "ansi"));
            new UpdateResource(path).setIcon("ansi.ico");
            Assert.Equal(Link(HasName | HasIconLocation, null, "ansi", "ansi.ico"), File.ReadAllBytes(path));
        }

        [Fact]
        public void SetIcon_OnAMissingShortcut_Throws()
        {
            Assert.Throws<FileNotFoundException>(() => new UpdateResource(path).setIcon("app.ico"));
        }
    }
}
