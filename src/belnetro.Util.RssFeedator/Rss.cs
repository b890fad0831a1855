namespace belnetro.Util.RssFeedator
{
    /// <summary>
    /// Element types are defined at the channel, item, description, and title levels:
    /// 
    /// Element types that occur at the channel level are: title, link, description, 
    /// language, copyright, managingEditor, webMaster, pubDate, lastBuildDate, 
    /// category, generator, docs, cloud, ttl, image, rating, textInput, skipHours, 
    /// and skipDays. None are required.
    /// 
    /// Elements allowed under item are title, link, description, author, category, comments,
    /// enclosure, guid, pubDate, and source. An item can also contain any number of elements 
    /// from any namespace.
    /// </summary>
    /// <example>
    /// Rss rss = new Rss();
    /// rss.Channel.Title.Text = "Site XYZ Title";
    /// 
    /// //Loop Block
    /// ChannelContent tempCC = new ChannelContent();
    /// tempCC.Title.Text = "Content1 Title";
    /// tempCC.Link.Text = "Content1 Link";
    /// tempCC.Description.Text = "Content1 Desc";
    /// tempCC.Author.Text = "Content1 Auth";
    /// tempCC.PublishDate.Text = "Content1 PDate";
    /// Guid tempGuid = tempCC.Guid;
    /// tempGuid.IsPermanentLink = false;
    /// tempGuid.Text = "Content1 Guid";
    /// rss.Channel.ChannelContent.Add(tempCC);
    /// //End Loop Block
    /// 
    /// return rss;
    /// </example>
    public class Rss
    {
        private Channel _Channel;

        /// <summary>
        /// Assigning a Channel replaces the whole feed, items included. Code that chains through
        /// rss.Channel expects it to be non-null.
        /// </summary>
        public Channel Channel
        {
            get { return _Channel; }
            set { _Channel = value; }
        }

        /// <summary>
        /// The Channel is created here so callers can write rss.Channel.Title.Text right after
        /// construction, as the example does.
        /// </summary>
        public Rss()
        {
            Channel = new Channel();
        }
    }
}
