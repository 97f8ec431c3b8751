/*
 * Declares zip operations that extract an archive into a folder and build an archive from
 * file-to-entry pairs.
 */
using System.Collections.Generic;

namespace PELDEBEX.Library.CommonLibrary
{
    public interface IZipLib
    {
        void ExtractToDirectory(string archiveFileName, string destinationDir);
        void ArchiveFiles(string archiveFileName, IList<ZipEntry> zipEntries);
    }
}
