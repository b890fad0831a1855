using System;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Collections.Generic;
using Ganss.Xss;

namespace belnetro.Util.RssFeedator
{
    public static class Helpers
    {
        // Feed descriptions are HTML from another site: only markup that can't run script is kept.
        static readonly HtmlSanitizer Sanitizer = new HtmlSanitizer();

        /// <summary>
        /// Helper method to use on main page
        /// </summary>
        /// <param name="helper">htmlhelper</param>
        /// <returns>returns formatted xml data</returns>
        public static string FeedatorRss(this HtmlHelper helper)
        {
            //call the static Feedator method CreateRss
            List<Rss> _rss = Feedator.CreateRss();
            //After getting the rss files, parse and format

            // Create a Stringbuilder to insert new data
            StringBuilder sb = new StringBuilder();

            foreach (Rss r in _rss)
            {
                if (r != null)
                {
                    sb.Append("<div>");
                    sb.Append("<p>" + HttpUtility.HtmlEncode((string)r.Channel.Title) + "</p>");
                    sb.Append("<p>" + HttpUtility.HtmlEncode((string)r.Channel.Description) + "</p>");

                    foreach (ChannelContent cc in r.Channel.ChannelContent)
                    {
                        sb.Append("<p>" + HttpUtility.HtmlEncode((string)cc.Title) + "</p>");
                        if (cc.Description.Text.Contains("<div"))
                            sb.Append(Sanitizer.Sanitize((string)cc.Description));
                        else
                            sb.Append("<p>" + Sanitizer.Sanitize((string)cc.Description) + "</p>");
                        sb.Append("<p>Changed by " + HttpUtility.HtmlEncode((string)cc.Author) + " on " + HttpUtility.HtmlEncode((string)cc.PublishDate) + "</p>");
                    }
                    sb.Append("</div>");
                }
            }
            return sb.ToString();
        } // End of The default FeedatorRss Method

        /// <summary>
        /// Helper method to view specific rss files
        /// </summary>
        /// <param name="helper">HtmlHelper</param>
        /// <param name="FeedUri">Specific RSS URL</param>
        /// <returns>Formatted xml data</returns>
        public static string FeedatorRss(this HtmlHelper helper, Uri FeedUri)
        {
            //call the static Feedator method CreateRss
            Rss _rss = Feedator.CreateRss(FeedUri);
            if (_rss == null)
                return string.Empty;
            //After getting the rss files, parse and format
            StringBuilder sb = new StringBuilder();

            // Initial Data Output
            sb.Append("<div>");
            sb.Append("<div>");
            sb.Append("<p class=\"heading\"><a target=\"_blank\" href=\"" + HttpUtility.HtmlAttributeEncode(_rss.Channel.Link.Text.Replace("project/feeds/rss", "")) + "\">" + HttpUtility.HtmlEncode((string)_rss.Channel.Title) + "</a></p>");
            sb.Append("<p class=\"headingDesc\">" + HttpUtility.HtmlEncode((string)_rss.Channel.Description) + "</p>");
            sb.Append("</div>");

            // Iterate through contents of rss file and build channelContent
            foreach (ChannelContent cc in _rss.Channel.ChannelContent)
            {
                sb.Append("<div>");
                sb.Append("<p class=\"subheading\"><a target=\"_blank\" href=\"" + HttpUtility.HtmlAttributeEncode(cc.Link.Text) + "\">" + HttpUtility.HtmlEncode((string)cc.Title) + "</a></p>");
                // Check to see if it contains div tags
                if (cc.Description.Text.Contains("<div>"))
                    sb.Append(Sanitizer.Sanitize((string)cc.Description));
                else
                    sb.Append("<p class=\"subheadingDesc\">" + Sanitizer.Sanitize((string)cc.Description) + "</p>");
                sb.Append("<p class=\"smalltext\">Changed by " + HttpUtility.HtmlEncode((string)cc.Author) + " on " + HttpUtility.HtmlEncode((string)cc.PublishDate) + "</p>");
                sb.Append("</div>");
            }

            sb.Append("</div>");
            return sb.ToString();
        } // End of FeedatorRss method that takes arguments
    }
}
