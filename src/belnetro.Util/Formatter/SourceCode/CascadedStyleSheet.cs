/*
 * Parses CSS text with one regular expression into a list of Style objects. Each Style holds a
 * trimmed selector name and its name/value declarations. LoadCss takes the text directly, while
 * Load reads it from a file first. Both append to Styles, which is never cleared, so loading twice
 * accumulates rules.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;

namespace belnetro.Util.Formatter.SourceCode
{
    class CascadedStyleSheet
    {
        public Regex _styleRegex = null;
        /// <summary>
        /// For "a{color:red;}", stylename captures "a", attributename captures "color" and
        /// attributevalue captures "red". A name cannot contain ':' or '}', and a value cannot
        /// contain ';' or '}'.
        /// </summary>
        const string CSSGroups = "(?<stylename>(?:(?>[^,{]+),?)*?)\\{(?:(?<attributename>[^}:]+):?(?<attributevalue>[^};]+);?)*?\\}";
        const string StyleNameKey = "stylename";
        const string AttributeNameKey = "attributename";
        const string AttributeValueKey = "attributevalue";


        

        public CascadedStyleSheet()
        {
            // The compiled regex is built once per instance.
            _styleRegex = new Regex(CSSGroups, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            Styles = new List<Style>();
        }
        string _cascadedStyleName;

        public string CascadedStyleName
        {
            get { return _cascadedStyleName; }
            set { _cascadedStyleName = value; }
        }
        List<Style> _styles;

        public List<Style> Styles
        {
            get { return _styles; }
            set { _styles = value; }
        }

        string _cssContent = "";
        public void LoadCss(string CssContent)
        {
            _cssContent = CssContent;

            // Null or empty text adds no styles.
            if (!string.IsNullOrEmpty(_cssContent))
            {
                MatchCollection _matches = _styleRegex.Matches(_cssContent);
                Style _current = null;
                foreach (Match m in _matches)
                {
                    // A match whose selector text is empty, such as "{color:red}", is skipped.
                    if (m != null && m.Groups != null && 
                        m.Groups[StyleNameKey] != null
                        && m.Groups[StyleNameKey].Captures != null
                        && m.Groups[StyleNameKey].Captures[0] != null
                        && !string.IsNullOrEmpty(m.Groups[StyleNameKey].Value))
                    {
                        _current = new Style();
                        _current.Name = m.Groups[StyleNameKey].Captures[0].Value.Trim();
                        _current.StyleAttributes = new List<StyleAttribute>();
                        StyleAttribute  _newStyle = null;
                        // Names and values are paired by capture index. Each repetition of the
                        // declaration group captures exactly one of each, so both collections have
                        // the same count.
                        for (int i = 0; i < m.Groups[AttributeNameKey].Captures.Count; i++)
                        {
                            string attribName = m.Groups[AttributeNameKey].Captures[i].Value.Trim();
                            string attribValue = m.Groups[AttributeValueKey].Captures[i].Value.Trim();

                            if (!string.IsNullOrEmpty(attribName) && !string.IsNullOrEmpty(attribValue))
                            {
                                attribName = attribName.Trim();
                                attribValue = attribValue.Trim();
                                if (!string.IsNullOrEmpty(attribName) && !string.IsNullOrEmpty(attribValue))
                                {
                                    _newStyle = new StyleAttribute();
                                    _newStyle.AttributeName = attribName;
                                    _newStyle.AttributeValue = attribValue;
                                    _current.StyleAttributes.Add(_newStyle);
                                }
                            }
                        }
                        Styles.Add(_current);
                    }
                }
            }
        }

        public void Load(string cssFile)
        {
            // A missing file throws before any read.
            if (!File.Exists(cssFile))
                throw new FileNotFoundException("Css file not found");
            string content = File.ReadAllText(cssFile);
            LoadCss(content);

        }
    
    }
}
