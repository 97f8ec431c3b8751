using System;

namespace PELDEBEX.Library.CommonLibrary
{
    using System.IO;

    using log4net;

    /// <summary>
    /// <see cref="IFileIO"/> Implementation
    /// </summary>
    public class FileIOSystem : IFileIO
    {
        private static readonly ILog Logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Checks whether the specified file exists
        /// </summary>
        /// <param name="path">The file to be checked</param>
        /// <returns>true if the file exists, false otherwise</returns>
        public bool Exists(string path)
        {
            return System.IO.File.Exists(path);
        }

        /// <summary>
        /// Safe file deletion
        /// </summary>
        /// <param name="path">The file to be deleted</param>
        public void SafeDelete(string path)
        {
            // Any failure is logged and swallowed, so callers never see an exception from a
            // delete. File.Delete does not throw for a missing file.
            try
            {
                System.IO.File.Delete(path);
            }
            catch (ArgumentException exception)
            {
                Logger.Error($"{path} not be deleted", exception);
            }
            catch (IOException exception)
            {
                Logger.Error($"{path} not be deleted", exception);
            }
            catch (NotSupportedException exception)
            {
                Logger.Error($"{path} not be deleted", exception);
            }
            catch (UnauthorizedAccessException exception)
            {
                Logger.Error($"{path} not be deleted", exception);
            }
        }

        /// <summary>
        /// Safe file Move/Rename
        /// </summary>
        /// <param name="srcPath">The file to be Moved/Renamed</param>
        /// <param name="destPath">The destination path</param>
        public void SafeMove(string srcPath, string destPath)
        {
            try
            {
                // All exceptions are logged and swallowed; File.Move fails if the destination
                // already exists.
                System.IO.File.Move(srcPath, destPath);
            }
            catch (Exception ex)
            {
                Logger.Error("Safe Move/Rename - SafeMove throws exception", ex);
            }
        }

        /// <summary>
        /// Gets the files of a directory, optionally filtered by a search pattern
        /// </summary>
        /// <param name="path">The directory to search</param>
        /// <param name="searchPattern">The optional search pattern</param>
        /// <returns>The full names of the matching files</returns>
        public string[] GetFiles(string path, string searchPattern = null)
        {
            // A null, empty or whitespace pattern returns every file in the directory.
            if (string.IsNullOrWhiteSpace(searchPattern))
            {
                return Directory.GetFiles(path);
            }
            return Directory.GetFiles(path, searchPattern);
        }
    }
}
