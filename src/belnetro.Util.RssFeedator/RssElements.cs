using System.Web.Mvc;
using belnetro.Util.RssFeed;

namespace belnetro.Util.RssFeedator
{
    /// <summary>
    /// The title of the item.
    /// Venice police begin campaign to rid city of sea gulls
    /// </summary>
    public class Title : RssAttribute
    {
        public Title()
        {
            Tag = "title";
        }
    }

    /// <summary>
    /// The URL of the item.
    /// http://nytimes.com/2004/12/07gulls.html
    /// </summary>
    public class Link : RssAttribute
    {
        public Link()
        {
			Tag = "link";
		}
	}

	/// <summary>
	/// The item synopsis.
    /// Some of the most notorious C.I.A. interrogation videotapes, 
    /// destroyed in 2005, showed Qaeda suspects being slapped and 
    /// deprived of sleep.
    /// </summary>
	public class Description : RssAttribute
	{
		public Description()
		{
		    Tag = "description";
		}
	}

	/// <summary>
	/// The author. It's the email address of the 
    /// person who wrote the item. If the author is unknown or anonymous, do not include the element.
    /// </summary>
    public class Author : RssAttribute
    {
		public Author()
		{
			Tag = "author";
		}
	}

    public class PublishDate : RssAttribute
    {
        public PublishDate()
        {
            Tag = "pubDate";
        }
    }

    public class Guid : RssAttribute
    {
        private bool _IsPermanentLink;
        public bool IsPermanentLink
        {
            get { return _IsPermanentLink; }
            set { _IsPermanentLink = value; }
        }

        public Guid()
        {
            Tag = "guid";
        }
    }
}
