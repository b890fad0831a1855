namespace belnetro.Util.Formatter.SourceCode
{
    /// <summary>
    /// One "name: value" pair of a style rule.
    /// </summary>
    class StyleAttribute
    {
        string _attributeName;

        public string AttributeName
        {
            get { return _attributeName; }
            set { _attributeName = value; }
        }
        string _attributeValue;

        public string AttributeValue
        {
            get { return _attributeValue; }
            set { _attributeValue = value; }
        }
    }
}
