using System.Collections.Generic;
using File2;

namespace PELDEBEX.Library.CommonLibrary
{
    public class Constants
    {
        /// <summary>
        /// Maximum character limit for a path in Microsoft Operating Systems.
        /// </summary>
        public const int MaxPathLimit = 260;

        /// <summary>
        /// A set of valid characters acceptable when specifying filenames.
        /// </summary>
        public static readonly IList<char> ValidFilenameChars =
f.p("").ToCharArray();
    }
}
