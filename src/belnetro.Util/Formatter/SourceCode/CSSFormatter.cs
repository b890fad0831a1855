/*
 * Renders CSS text as HTML. The stylesheet parser splits the text into rules and declarations.
 * Each rule is written as its encoded selector, a brace block, and one indented name: value line
 * per declaration, all inside a divCssCode container.
 */
using System.Linq;
using System.Text;
using System.Web;
namespace belnetro.Util.Formatter.SourceCode
{
    class CssFormatter :CodeFormatter 
    {
        #region CodeFormatter Members

        public override StringBuilder Format(string input, bool quotedIdentifiers, bool htmlBased)
        {
            // FormatNow builds the inner markup, and this method only adds the wrapper. The
            // quotedIdentifiers and htmlBased flags are passed along but never read.
            StringBuilder _sb = FormatNow(input, quotedIdentifiers, htmlBased);


            return new StringBuilder("<div class=\"divCssCode\" ><code>" + _sb.ToString() + "</code></div>");
        }
        private StringBuilder FormatNow(string input, bool quotedIdentifiers, bool htmlBased)
        {
            StringBuilder _sb = new StringBuilder();
           
            CascadedStyleSheet _css = new CascadedStyleSheet();
            _css.LoadCss(input);
            // Example: "a{color:red;}" gives the span "a", a "{" line, then "&nbsp;&nbsp;color:
            // red;" with name and value in separate spans, then "}" and a blank line.
            foreach (Style style in _css.Styles)
            {
                _sb.Append("<span class =\"CodeCssName\" >" + HttpUtility.HtmlEncode(style.Name) + "</span><br />");
                _sb.Append("{<br />");
                foreach (StyleAttribute attrib in style.StyleAttributes)
                {
                    // Selector, names and values are HTML-encoded before being placed in spans.
                    _sb.Append("<span class =\"CodeCssAttributeName\" >&nbsp;&nbsp;" + HttpUtility.HtmlEncode(attrib.AttributeName) + "</span>: <span class =\"CodeCssAttributeValue\" >" + HttpUtility.HtmlEncode(attrib.AttributeValue) + "</span>;<br />");
                }
                _sb.Append("}<br /><br />");
            }

            return _sb;


        }

        #endregion

        #region CodeFormatter Members


        /// <summary>
        /// Returns the two labels AttributeName and AttributeValue.
        /// </summary>
        public override string[] GetTokens()
        {
            
                
                string[] tokens = new string[] {"AttributeName","AttributeValue"};
                return tokens;
            
        }

        #endregion
    }
}
