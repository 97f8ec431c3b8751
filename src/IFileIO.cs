/*
 * Declares file operations to check existence, delete, move and list files, optionally filtered by
 * a search pattern.
 */
namespace PELDEBEX.Library.CommonLibrary
{
    public interface IFileIO
    {
        bool Exists(string path);
        void SafeDelete(string path);
        void SafeMove(string srcPath, string destPath);
        string[] GetFiles(string path, string searchPattern =null);
    }
}
