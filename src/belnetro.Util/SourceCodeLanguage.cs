/*
 * Lists formatter kinds with fixed numbers, zero for C through five for HTML.
 */
namespace belnetro.Util
{
    public enum SourceCodeLanguage
    {
        CFormatter = 0,
        CSharpFormatter = 1,
        CssFormatter = 2,
        SqlFormatter = 3,
        VisualBasicFormatter = 4,
        HtmlFormatter = 5,
    }
}
