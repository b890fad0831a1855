/*
 * Stores a tag name and text pair as the shared base for concrete RSS attribute types, and lets
 * any instance be used where a string is expected.
 */
namespace belnetro.Util.RssFeed
{
    public abstract class RssAttribute
    {
        private string _text;
        private string _tagName;

        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }

        public string Tag
        {
            get
            {
                return _tagName;
            }
            set
            {
                _tagName = value;
            }
        }

        protected RssAttribute()
        {
        }

        /// <summary>
        /// Returns only Text and drops Tag, so an attribute whose text was never set converts to
        /// null.
        /// </summary>
        public static implicit operator string(RssAttribute rssa)
        {
            return rssa.Text;
        }
    }
}
