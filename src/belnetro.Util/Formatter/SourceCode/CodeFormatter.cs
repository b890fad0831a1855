using System.Text;

namespace belnetro.Util.Formatter.SourceCode
{
    /// <summary>
    /// Base for the per-language formatters; Extensions finds a subclass by type name and calls
    /// Format by reflection.
    /// </summary>
    public abstract class CodeFormatter
    {
        /// <summary>
        /// Formats source code to colored Html code
        /// </summary>
        public abstract StringBuilder Format(string input, bool quotedIdentifiers, bool htmlBased);
        /// <summary>
        /// Returns the code tokens in an array of string
        /// </summary>
        public abstract string[] GetTokens();
    }
}
