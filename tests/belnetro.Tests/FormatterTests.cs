/*
 * Checks the string extension ToString(language, quoted, true) for each formatter. The output is
 * wrapped in a div whose class names the language, with a code element inside it. Tokens come out
 * as spans with classes prefixed by the language, text is HTML-encoded, and line breaks become br
 * elements. Every call passes false and true as the last two arguments, so only that combination
 * is covered.
 */
using System;
using System.Threading.Tasks;
using belnetro.Util;
using Xunit;

namespace belnetro.Tests
{
    public class FormatterTests
    {
        [Fact]
        public void CSourceBecomesHtml()
        {
            string html = "int main()\r\n{\r\n    char *s = \"hi\";\r\n}\r\n".ToString(SourceCodeLanguage.CFormatter, false, true);
            Assert.StartsWith("<div class=\"divCCode\" ><code>", html);
            Assert.Contains("<span class=\"CKeyword\">int</span>", html);
            Assert.Contains("<span class=\"CIdentifier\">main</span>", html);
            // The C formatter marks the pointer star of char *s as a keyword.
            Assert.Contains("<span class=\"CKeyword\">*</span>", html);
            // The quotes of a string literal are encoded as &quot; inside its span.
            Assert.Contains("<span class=\"CStringLiteral\">&quot;hi&quot;</span>", html);
        }

        [Fact]
        public void CSharpSourceBecomesHtml()
        {
            string html = "/// <summary>Says hi</summary>\r\nclass Greeter : IGreeter\r\n{\r\n    string Text = \"hi\";\r\n}\r\n".ToString(SourceCodeLanguage.CSharpFormatter, false, true);
            // The leading doc comment has no span of its own here; it comes out as encoded text
            // followed by the br that replaces its CRLF.
            Assert.StartsWith("<div class=\"divCsCode\" ><code>/// &lt;summary&gt;Says hi&lt;/summary&gt;<br />", html);
            Assert.Contains("<span class=\"CsKeyword\">class</span>", html);
            Assert.Contains("<span class=\"CsIdentifier\">Greeter</span>", html);
            // A name in the base list, IGreeter, is marked as an identifier like the class name.
            Assert.Contains("<span class=\"CsIdentifier\">IGreeter</span>", html);
            Assert.Contains("<span class=\"CsStringLiteral\">&quot;hi&quot;</span>", html);
        }

        [Fact]
        public void CssBecomesHtml()
        {
            string html = "h1, h2 { color: red; margin : 0 }\r\np {}\r\n".ToString(SourceCodeLanguage.CssFormatter, false, true);
            Assert.StartsWith("<div class=\"divCssCode\" ><code>", html);
            // CSS spans are written as class ="..." >, with spaces that the other formatters do
            // not use, and a selector list such as "h1, h2" stays one name.
            Assert.Contains("<span class =\"CodeCssName\" >h1, h2</span>", html);
            Assert.Contains("<span class =\"CodeCssAttributeName\" >&nbsp;&nbsp;color</span>: <span class =\"CodeCssAttributeValue\" >red</span>;", html);
            // The spaces around the colon in "margin : 0" are dropped, and every attribute name is
            // indented by two &nbsp;.
            Assert.Contains("<span class =\"CodeCssAttributeName\" >&nbsp;&nbsp;margin</span>: <span class =\"CodeCssAttributeValue\" >0</span>;", html);
            // An empty block "p {}" becomes the name, then { and } each on its own line, then one
            // more br before the closing tags.
            Assert.EndsWith("<span class =\"CodeCssName\" >p</span><br />{<br />}<br /><br /></code></div>", html);
            // Text after the last block with no "{" after it, such as a closing comment, is passed over at once.
            Assert.True(Task.Run(() => "p {}\r\n/* the end of the style sheet, with no rules after it */\r\n".ToString(SourceCodeLanguage.CssFormatter, false, true)).Wait(10000));
        }

        [Fact]
        public void SqlIsReformattedAndHighlighted()
        {
            string html = "SELECT count(*) FROM Orders\r\n".ToString(SourceCodeLanguage.SqlFormatter, false, true);
            Assert.StartsWith("<div class=\"divSqlCode\" ><code>", html);
            // SQL is reformatted, so the keyword SELECT comes out lower case as select.
            Assert.Contains("<span class=\"CodeSqlSelect\" >select</span>", html);
            Assert.Contains("<span class=\"CodeSqlIdentifierPink\" >count</span>", html);
            Assert.Contains(">Orders</span>", html);
        }

        [Fact]
        public void VisualBasicSourceBecomesHtml()
        {
            string html = "Class Greeter\r\n    Dim Text As String = \"hi\"\r\n    Dim Owner As Form\r\n    Sub Hello()\r\n        Foo()\r\n    End Sub\r\nEnd Class\r\n".ToString(SourceCodeLanguage.VisualBasicFormatter, false, true);
            Assert.StartsWith("<div class=\"divVBCode\" ><code>", html);
            Assert.Contains("<span class=\"VBKeyword\">Class</span>", html);
            Assert.Contains("<span class=\"VBIdentifier\">Greeter</span>", html);
            Assert.Contains("<span class=\"VBStringLiteral\">&quot;hi&quot;</span>", html);
            // Form, the type after As, is marked as an identifier.
            Assert.Contains("<span class=\"VBIdentifier\">Form</span>", html);
            // A call that the semantic model can't resolve is no type name.
            Assert.Contains("<br />        Foo()<br />", html);
        }

        [Fact]
        public void HtmlBecomesHighlightedHtml()
        {
            string html = "<html><body><div id=\"main\"><p class=\"x\">Fish &amp; chips</p></div></body></html>".ToString(SourceCodeLanguage.HtmlFormatter, false, true);
            // Each angle bracket gets its own CodeHtmlLtGt span, and the attribute value span
            // below holds the = and the quotes too.
            Assert.StartsWith("<div class=\"divHtmlCode\" ><code><span class=\"CodeHtmlLtGt\">&lt;</span><span class=\"CodeHtmlTagName\">html</span>", html);
            // A br follows the > of the div, while the text of the p follows its > directly.
            Assert.Contains("<span class=\"CodeHtmlTagName\">div</span> <span class=\"CodeHtmlAttributeName\">id</span><span class=\"CodeHtmlAttributeValue\">=\"main\"</span><span class=\"CodeHtmlLtGt\">&gt;</span><br />", html);
            Assert.Contains("<span class=\"CodeHtmlTagName\">p</span> <span class=\"CodeHtmlAttributeName\">class</span><span class=\"CodeHtmlAttributeValue\">=\"x\"</span><span class=\"CodeHtmlLtGt\">&gt;</span>Fish &amp; chips<span class=\"CodeHtmlLtGt\">&lt;/</span>", html);
        }

        [Fact]
        public void NumbersLineBreaksAndSqlClausesComeOutAsMarkup()
        {
            Assert.Contains("<span class=\"CNumericalLiteral\">5</span>", "int x = 5;\r\n".ToString(SourceCodeLanguage.CFormatter, false, true));
            // A comment over two lines stays one span, with its CRLF turned into a br inside it.
            Assert.Contains("<span class=\"CsComment\">/* one<br />two */</span>", "/* one\r\ntwo */\r\nclass A { }\r\n".ToString(SourceCodeLanguage.CSharpFormatter, false, true));
            Assert.Contains("<span class=\"CComment\">/* one<br />two */</span>", "/* one\r\ntwo */\r\nint x;\r\n".ToString(SourceCodeLanguage.CFormatter, false, true));
            // The apostrophe is encoded as &#39; and the tab becomes two &nbsp;.
            Assert.Contains("<span class=\"VBComment\">&#39; one&nbsp;&nbsp;two</span>", "' one\ttwo\r\nClass A\r\nEnd Class\r\n".ToString(SourceCodeLanguage.VisualBasicFormatter, false, true));
            string sql = "SELECT a FROM t WHERE a = 1\r\n".ToString(SourceCodeLanguage.SqlFormatter, false, true);
            // The SQL formatter breaks before a where clause with br/, without the space that the
            // other formatters put into br /.
            Assert.Contains("<span class=\"CodeSqlIdentifier\" >t</span><br/><span class=\"CodeSqlWhere\" >where</span>", sql);
        }

        [Fact]
        public void UnknownFormatterNameThrows()
        {
            // Assert.Throws matches the exact type, so an unknown formatter name must raise a
            // plain Exception, not a subclass.
            Exception e = Assert.Throws<Exception>(() => "x".ToString("PascalFormatter", false, true));
            Assert.StartsWith("Unable to initialize the formatting engine.", e.Message);
        }

        [Fact]
        public void SqlSyntaxErrorComesBackAsText()
        {
            // A syntax error still comes back wrapped in the SQL div and code element, as text
            // starting with "error:". In "SELECT * FROM WHERE", WHERE starts at zero-based
            // position 14, after the 6 letters of SELECT, the star, FROM and their 4 spaces (6 + 1
            // + 4 + 3 = 14), which the message reports as offset 14.
            string html = "SELECT * FROM WHERE\r\n".ToString(SourceCodeLanguage.SqlFormatter, false, true);
            Assert.StartsWith("<div class=\"divSqlCode\" ><code>error:", html);
            Assert.Contains("offset 14", html);
        }
    }
}
