namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// Directory access behind an interface, so that callers can replace the file system.
    /// </summary>
    public interface IDirectory
    {
        void CreateDirectory(string path);
        bool Exists(string path);
        void Delete(string path);
        string[] GetDirectories(string path);
        string[] GetFiles(string path);
    }
}
