using System.Collections.Generic;

namespace belnetro.Util.Formatter.SourceCode
{
    /// <summary>
    /// One rule block of a style sheet: the selector text and its name/value pairs, as filled
    /// by CascadedStyleSheet.
    /// </summary>
    class Style
    {
        string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        List<StyleAttribute> _styleAttributes;

        public List<StyleAttribute> StyleAttributes
        {
            get { return _styleAttributes; }
            set { _styleAttributes = value; }
        }
    }
}
