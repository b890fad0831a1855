using System.Collections.Generic;

namespace belnetro.Util.RssFeedator
{
    /// <summary>
    /// The Channel element is the outer element of the document and defines the entire feed.
    /// </summary>
    public class Channel
    {
        private Title _Title;
        /// <summary>
        /// The name of the channel. It's how people refer to your service.
        /// If you have an HTML website that contains the same information as your RSS file,
        /// the title of your channel should be the same as the title of your website.
        /// </summary> 
        public Title Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        private Link _Link;
        /// <summary>
        /// Contains the URL to the HTML website corresponding to the channel.
        /// </summary> 
        public Link Link
        {
            get { return _Link; }
            set { _Link = value; }
        }

        private Description _Description;
        /// <summary>
        /// A description of the channel. It's how people refer to your service.
        /// If you have an HTML website that contains the same information as your RSS file
        /// the description of your channel should be the same as the description of your website.
        /// </summary> 
        public Description Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        private List<ChannelContent> _ChannelContent;
        /// <summary>
        /// RSS File content
        /// </summary>
        public List<ChannelContent> ChannelContent
        {
            get { return _ChannelContent; }
            // The setter keeps the list it is given, not a copy, so later changes made through
            // either reference show up in the channel. Null is accepted.
            set { _ChannelContent = value; }
        }

        /// <summary>
        /// Every member is created here so a new Channel can be filled through Title.Text and
        /// ChannelContent.Add without null checks. An empty list means a channel with no items.
        /// </summary>
        public Channel()
        {
            ChannelContent = new List<ChannelContent>();
            Title = new Title();
            Link = new Link();
            Description = new Description();
        }
    }
}
