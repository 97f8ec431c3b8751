using System;
using System.IO;
using System.Text;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// A shortcut (.lnk) file, read and written as the Shell Link (.LNK) binary file format lays it
    /// out, so that its icon location can be set without the Windows shell. Save changes only the
    /// HasIconLocation link flag and the ICON_LOCATION string; every other byte stays as it was.
    /// </summary>
    public class ShellShortcut
    {
        // The ShellLinkHeader is 0x4C bytes; LinkFlags is at offset 20.
        private const int HeaderSize = 0x4C;
        private const int LinkFlagsOffset = 20;

        private const uint HasLinkTargetIDList = 0x01;
        private const uint HasLinkInfo = 0x02;
        private const uint HasIconLocation = 0x40;
        private const uint IsUnicode = 0x80;

        /// <summary>
        /// HasName, HasRelativePath, HasWorkingDir and HasArguments: the StringData entries that stand
        /// before ICON_LOCATION, in their order.
        /// </summary>
        private static readonly uint[] StringsBeforeIcon = { 0x04, 0x08, 0x10, 0x20 };

        private readonly string mPath;
        private readonly byte[] mData;

        /// <summary>
        /// Reads the shortcut file; a missing file throws FileNotFoundException.
        /// </summary>
        public ShellShortcut(string linkPath)
        {
            mPath = linkPath;
            mData = File.ReadAllBytes(linkPath);
        }

        /// <summary>
        /// Icon location that Save writes into the shortcut.
        /// </summary>
        public string IconPath { get; set; }

        /// <summary>
        /// Writes the shortcut back with its icon location set to IconPath.
        /// </summary>
        public void Save()
        {
            uint flags = BitConverter.ToUInt32(mData, LinkFlagsOffset);
            bool unicode = (flags & IsUnicode) != 0;

            // LinkTargetIDList: a two-byte size, then the list. LinkInfo: its size includes itself.
            int offset = HeaderSize;
            if ((flags & HasLinkTargetIDList) != 0)
                offset += 2 + BitConverter.ToUInt16(mData, offset);
            if ((flags & HasLinkInfo) != 0)
                offset += (int)BitConverter.ToUInt32(mData, offset);
            foreach (uint flag in StringsBeforeIcon)
            {
                if ((flags & flag) != 0)
                    offset += StringDataSize(offset, unicode);
            }
            // An icon location that is already there is replaced in its place.
            int rest = (flags & HasIconLocation) != 0 ? offset + StringDataSize(offset, unicode) : offset;

            // StringData: a two-byte count of characters, then the characters with no terminator.
            byte[] icon = (unicode ? Encoding.Unicode : Encoding.Default).GetBytes(IconPath);
            using (var stream = new MemoryStream())
            {
                stream.Write(mData, 0, offset);
                stream.Write(BitConverter.GetBytes((ushort)(unicode ? icon.Length / 2 : icon.Length)), 0, 2);
                stream.Write(icon, 0, icon.Length);
                stream.Write(mData, rest, mData.Length - rest);

                byte[] link = stream.ToArray();
                BitConverter.GetBytes(flags | HasIconLocation).CopyTo(link, LinkFlagsOffset);
                File.WriteAllBytes(mPath, link);
            }
        }

        private int StringDataSize(int offset, bool unicode)
        {
            return 2 + BitConverter.ToUInt16(mData, offset) * (unicode ? 2 : 1);
        }
    }
}
