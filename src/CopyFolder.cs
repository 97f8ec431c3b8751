namespace PELDEBEX.Library.CommonLibrary
{
    public class CopyFolder
    {
        public CopyFolder(string source, string target)
        {
            this.Source = source;
            this.Target = target;
        }

        /// <summary>
        /// Location of the file or directory that will be copied.
        /// </summary>
        public string Source
        {
            get;
            private set;
        }

        /// <summary>
        /// Location of the destination of the file or directory being copied.
        /// </summary>
        public string Target
        {
            get;
            private set;
        }
    }
}
