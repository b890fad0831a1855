/*
 * Turns HTML source into highlighted markup by letting a WinForms WebBrowser parse it into a DOM,
 * then walking that DOM and writing each tag back out as span elements with CSS classes. FormatNow
 * visits each html element. Elements with children go through CreateOpeningTag, a recursive
 * ParseElementWithChild and CreateClosingTag. Leaves go through ParseElementWithoutChild, which
 * puts their encoded inner text between the two tags. Tags are rebuilt from each element's
 * OuterHtml rather than from the input text, so the output follows the browser's serialization.
 */
using System;
using System.Net;
using System.Text;

using System.Text.RegularExpressions;
using System.Windows.Forms;


namespace belnetro.Util.Formatter.SourceCode
{
    public class HtmlFormatter : CodeFormatter
    {

        #region Public Methods

        /// <summary>
        /// Format HTML source code as highlighted markup
        /// </summary>
        /// <param name="input">HTML source code</param>
        /// <param name="quotedIdentifiers">Not used by the HTML formatter</param>
        /// <param name="htmlBased">Not used by the HTML formatter</param>
        /// <returns>Formatted string</returns>
        public override StringBuilder Format(String input, Boolean quotedIdentifiers, bool htmlBased)
        {
            // The divHtmlCode wrapper is added once, around everything FormatNow produced for all
            // html elements.
            StringBuilder result = FormatNow(input, quotedIdentifiers, htmlBased);

            //Return the fully formatted result
            return new StringBuilder("<div class=\"divHtmlCode\" ><code>" + result.ToString() + "</code></div>");
        }
        #endregion



        #region private Region
        private StringBuilder FormatNow(String input, Boolean quotedIdentifiers, bool htmlBased)
        {
            StringBuilder stringBuilder = new StringBuilder();


            // Navigating to a blank page first makes a Document exist, and DoEvents pumps the
            // message loop so that navigation can finish while this loop blocks the thread.
            WebBrowser wb = new WebBrowser();
            wb.Navigate("about:Blank");
            while (wb.Document == null || wb.Document.Body == null)
            {
                Application.DoEvents();
            }
            // OpenNew(true) replaces the blank page's document, and Write hands the raw input to
            // the browser, which parses it into the elements queried below.
            wb.Document.OpenNew(true);
            wb.Document.Write(input);

            StringBuilder output = new StringBuilder();
            HtmlElementCollection htmlElements = wb.Document.GetElementsByTagName("html");
            foreach(HtmlElement element in htmlElements)
            {
                if (element != null && element.Children.Count > 0)
                {
                    output.Append(this.CreateOpeningTag(element));
                    output.Append(this.ParseElementWithChild(element));
                    output.Append(this.CreateClosingTag(element));
                }
                else
                {
                    // A childless element with tag name "!" and no outer text is treated as the
                    // doctype and emitted as a fixed DOCTYPE html line instead of being rebuilt
                    // from the DOM.
                    if (element.TagName == "!" && element.OuterText == null)
                    {
                        output = new StringBuilder("<span class=\"CodeHtmlLtGt\">&lt;!</span><span class=\"CodeHtmlTagName\">DOCTYPE html</span><span class=\"CodeHtmlLtGt\">&gt;</span>");
                    }
                    else
                    {
                        output = this.ParseElementWithoutChild(element);
                    }
                }
                stringBuilder.Append(output);
            }
            // The control is released only after all markup has been copied into stringBuilder.
            wb.Dispose();

            //Return the fully formatted result
            return stringBuilder;
        }


        /// <summary>
        /// Recurses depth first: a child with its own children is wrapped in its opening and
        /// closing tags around its recursively formatted children, and a leaf child is rendered
        /// with its text content.
        /// </summary>
        private StringBuilder ParseElementWithChild(HtmlElement element)
        {
            StringBuilder outputString = new StringBuilder();
            String tag = "";

            foreach (HtmlElement childElement in element.Children)
            {
                if (childElement.Children != null && childElement.Children.Count > 0)
                {
                    outputString.Append(this.CreateOpeningTag(childElement).ToString());
                    tag = this.ParseElementWithChild(childElement).ToString();
                    outputString.Append(tag);
                    outputString.Append(this.CreateClosingTag(childElement).ToString());
                }
                else
                {
                    tag = this.ParseElementWithoutChild(childElement).ToString();
                    outputString.Append(tag);
                }
            }
            return outputString;
        }

        private StringBuilder CreateOpeningTag(HtmlElement element)
        {
            StringBuilder openingTag = new StringBuilder();
            // Group 1 is the attribute name and group 2 its unquoted value; for example, on <a
            // href="x"> the match gives "href" and "x".
            string attributesPattern = @"(\S+)=[""']?((?:.(?![""']?\s+(?:\S+)=|[>""']))*.)[""']?";
            Regex attributeRegEx = new Regex(attributesPattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            MatchCollection attrMatches = null;

            string currentTagHead = "";

            if (element.OuterHtml != null)
            {
                currentTagHead = GetCurrentTagHead(element.OuterHtml, element.TagName);

                attrMatches = attributeRegEx.Matches(currentTagHead);
                if (attrMatches != null && attrMatches.Count > 0)
                {
                    // The tag name span is written only if OuterHtml contains "<" plus the tag
                    // name, and in this branch the name is lowercased.
                    openingTag.Append((element.OuterHtml.Contains("<" + element.TagName) ? "<span class=\"CodeHtmlLtGt\">&lt;</span><span class=\"CodeHtmlTagName\">" + element.TagName.ToLower() + "</span>" : ""));
                    foreach (Match attrMatch in attrMatches)
                    {
                        if (attrMatch.Groups.Count == 3)
                        {
                            // Names and values are HTML-encoded, and every value is written back
                            // in double quotes whatever quoting the source used.
                            openingTag.Append(" <span class=\"CodeHtmlAttributeName\">" + WebUtility.HtmlEncode(attrMatch.Groups[1].Value) + "</span><span class=\"CodeHtmlAttributeValue\">=\"" + WebUtility.HtmlEncode(attrMatch.Groups[2].Value) + "\"</span>");
                        }
                    }

                    // A line break follows the closing bracket only when child elements come next,
                    // so they start on their own line.
                    if (element.Children.Count == 0)
                        openingTag.Append("<span class=\"CodeHtmlLtGt\">&gt;</span>");
                    else
                        openingTag.Append("<span class=\"CodeHtmlLtGt\">&gt;</span><br />");
                }
                else
                {
                    // Without attributes, the tag is rendered only when OuterHtml contains the
                    // exact "<TAG>" form, and the name keeps its case.
                    if (element.Children.Count == 0)
                        openingTag.Append((element.OuterHtml.Contains("<" + element.TagName + ">") ? "<span class=\"CodeHtmlLtGt\">&lt;</span><span class=\"CodeHtmlTagName\">" + element.TagName + "</span><span class=\"CodeHtmlLtGt\">&gt;</span>" : ""));
                    else
                        openingTag.Append((element.OuterHtml.Contains("<" + element.TagName + ">") ? "<span class=\"CodeHtmlLtGt\">&lt;</span><span class=\"CodeHtmlTagName\">" + element.TagName + "</span><span class=\"CodeHtmlLtGt\">&gt;</span><br />" : ""));
                }
            }


            return openingTag;
        }

        private string GetCurrentTagHead(string tagString, string tagName)
        {
            string curTag = "";

            // Cuts from the tag's start to the first ">" after it; for example, "<a
            // href=\"x\">hi</a>" with tagName "a" gives start 0, end 11, and Substring(0, 12)
            // returns "<a href=\"x\">".
            int headStartIndex = tagString.IndexOf("<" + tagName);
            int headEndIndex = tagString.IndexOf(">", headStartIndex + 1);

            curTag = tagString.Substring(headStartIndex, headEndIndex - headStartIndex + 1);

            return curTag;
        }


        private StringBuilder CreateClosingTag(HtmlElement element)
        {
            StringBuilder closingTag = new StringBuilder();
            // When OuterHtml has no matching end tag, a self-closing " />" marker is written
            // instead; both forms end with a line break.
            closingTag.Append((element.OuterHtml.Contains("</" + element.TagName + ">") ? "<span class=\"CodeHtmlLtGt\">&lt;/</span><span class=\"CodeHtmlTagName\">" + element.TagName + "</span><span class=\"CodeHtmlLtGt\">&gt;</span><br />" : "<span class=\"CodeHtmlLtGt\"> /&gt;</span><br />"));
            return closingTag;
        }
        private StringBuilder ReadTagContent(HtmlElement element)
        {
            StringBuilder outputString = new StringBuilder();
            // Encoding makes angle brackets and ampersands in the text display literally instead
            // of being read as markup.
            outputString.Append(WebUtility.HtmlEncode(element.InnerText));
            return outputString;
        }

        private StringBuilder ParseElementWithoutChild(HtmlElement element)
        {
            StringBuilder parsedDiv = new StringBuilder();
            // An element with null OuterHtml yields an empty builder, so it adds nothing to the
            // output.
            if (element.OuterHtml != null)
            {
                parsedDiv.Append(this.CreateOpeningTag(element).ToString());
                parsedDiv.Append(this.ReadTagContent(element).ToString());
                parsedDiv.Append(this.CreateClosingTag(element).ToString());
            }
            return parsedDiv;
        }
        #endregion

        public override string[] GetTokens()
        {
            throw new NotImplementedException();
        }
    }
}
