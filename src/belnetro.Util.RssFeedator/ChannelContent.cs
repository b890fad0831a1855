namespace belnetro.Util.RssFeedator
{
    /// <summary>
    /// One feed item. Its members cover title, link, description, author, pubDate and guid from the
    /// item-level elements listed on Rss.
    /// </summary>
    public class ChannelContent
    {
        private Title _Title;
        /// <summary>
        /// The title of the item.
        /// </summary>
        public Title Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        private Link _Link;
        /// <summary>
        /// The URL of the item.
        /// </summary>
        public Link Link
        {
            get { return _Link; }
            set { _Link = value; }
        }

        private Description _Description;
        /// <summary>
        /// The item synopsis.
        /// </summary>
        public Description Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        private Author _Author;
        /// <summary>
        /// Email pertaining to person who changed Svn item
        /// </summary>
        public Author Author
        {
            get { return _Author; }
            set { _Author = value; }
        }

        private PublishDate _PublishDate;
        /// <summary>
        /// Last Modified DateTime (For Svn info output)
        /// </summary>
        public PublishDate PublishDate
        {
            get { return _PublishDate; }
            set { _PublishDate = value; }
        }

        /// <summary>
        /// This file has no using System, so Guid names the feed element type that the Rss example
        /// sets IsPermanentLink on, not System.Guid.
        /// </summary>
        private Guid _Guid;
        /// <summary>
        /// A string that uniquely identifies the item.
        /// </summary>
        public Guid Guid
        {
            get { return _Guid; }
            set { _Guid = value; }
        }

        /// <summary>
        /// All six members start as new objects so an item can be filled by setting each one's
        /// Text, as the Rss example does. The setters still accept null and replace them.
        /// </summary>
        public ChannelContent()
        {
            Title = new Title();
            Link = new Link();
            Description = new Description();
            Author = new Author();
            PublishDate = new PublishDate();
            Guid = new Guid();
        }
    }
}
