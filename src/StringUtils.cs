namespace PELDEBEX.Library.CommonLibrary
{
    using System;

    /// <summary>
    /// the string util.
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// the equals ignore case.
        /// </summary>
        /// <param name="operand">
        /// the operand.
        /// </param>
        /// <param name="checkAgainst">
        /// the check against.
        /// </param>
        /// <returns>
        /// the System.Boolean.
        /// </returns>
        public static bool EqualsIgnoreCase(this string operand, string checkAgainst)
        {
            // Ordinal comparison ignores culture rules. Two null strings compare equal, and null
            // against a non-null string does not.
            return string.Compare(operand, checkAgainst, StringComparison.OrdinalIgnoreCase) == 0;
        }
    }
}
