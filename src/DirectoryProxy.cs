/*
 * Forwards directory operations to System.IO.Directory behind IDirectory, adding only an existence
 * check before deleting.
 */
namespace PELDEBEX.Library.CommonLibrary
{
    public class DirectoryProxy : IDirectory
    {
        public void CreateDirectory(string path)
        {
            System.IO.Directory.CreateDirectory(path);
        }

        public bool Exists(string path)
        {
            return System.IO.Directory.Exists(path);
        }

        public void Delete(string path)
        {
            if(Exists(path))
            {
                // Without a recursive flag, Directory.Delete throws if the directory still holds
                // files or subfolders.
                System.IO.Directory.Delete(path);
            }
        }

        public string[] GetDirectories(string path)
        {
            // Non-recursive: immediate children only.
            return System.IO.Directory.GetDirectories(path);
        }

        public string[] GetFiles(string path)
        {
            return System.IO.Directory.GetFiles(path);
        }
    }
}
