/*
 * Implements the zip contract with System.IO.Compression and opens each archive in a using block,
 * so the archive is closed when the call ends.
 */
using System.Collections.Generic;
using System.IO.Compression;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// Pairs a file on disk with the entry name it gets inside the archive.
    /// </summary>
    public class ZipEntry
    {
        public ZipEntry(string filePath, string zipPath)
        {
            FilePath = filePath;
            ZipPath = zipPath;
        }

        public string FilePath { get; set;  }
        public string ZipPath { get; set; }
    }
    public class ZipLib : IZipLib
    {
        public void ExtractToDirectory(string archiveFileName, string destinationDir)
        {
            using (ZipArchive archive= ZipFile.Open(archiveFileName, ZipArchiveMode.Read))
            {
                archive.ExtractToDirectory(destinationDir);
            }
        }

        public void ArchiveFiles(string archiveFileName,  IList<ZipEntry> zipEntries)
        {
            // Create mode makes a new archive file and fails if one already exists. Entries are
            // added in list order, and disposing the archive finishes writing it.
            using (ZipArchive archive= ZipFile.Open(archiveFileName, ZipArchiveMode.Create))
            {
                foreach (ZipEntry e in zipEntries)
                {
                    archive.CreateEntryFromFile(e.FilePath, e.ZipPath);
                }
            }
        }
    }
}
