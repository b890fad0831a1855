using System;
using System.Net;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using System.Configuration;

namespace belnetro.Util.RssFeedator
{
    /// <summary>
    /// Class to interpret an xml file, and create an Rss Object
    /// </summary>
    public class Feedator
    {
        /// <summary>
        /// Get Svn ready rss file urls from the AppSettings section of the web.config
        /// </summary>
        /// <example>
        /// ex:   AppSettings
        ///         <add key="FeedatorSource000" value="number of sources"/>
        ///         <add key="FeedatorSource001" value="source url"/>
        ///     AppSettings        ---- This is the official AppSettings tag create it in the web.config
        ///     FeedatorSource000  ---- This key holds the number of sources to read
        ///     FeedatorSource001  ---- This is the key (The first 14 characters of the key have to be FeedatorSource)
        ///                             The next 3 characters is the 0 padded int value (001-999)                  
        ///     source url         ---- This is the value (this must be a valid url)
        /// </example>
        /// <remarks>
        /// There could be up to 999(001-999) sources to read from. Only create as many as you need.
        /// </remarks>
        /// <returns>Hashtable containing feedsource info</returns>
        public static Hashtable GetFeedatorSource()
        {
            //create the hashtable
            Hashtable ht = new Hashtable();
            //construct the key
            string key = "FeedatorSource000";
            string value = ConfigurationManager.AppSettings[key];
            int num = 0;
            bool result = false;
            result = Int32.TryParse(value, out num);
            //check if the number is valid
            if (result)  // if number is true
            {
                //if so, use that num to iterate over the web.config
                for (int i = 1; i <= num; i++)
                {
                    //this will form the find key for the web.config
                    key = "FeedatorSource" + i.ToString().PadLeft(3, '0');
                    //get the value
                    value = ConfigurationManager.AppSettings[key];
                    //add it to the hashtable
                    ht.Add(key, value);
                }
            }
            return ht;
        }

        /// <summary>
        /// Create a List of Rss Objects
        /// </summary>
        /// <remarks>
        /// makes a call to GetFeedatorSource, to get the xml files
        /// </remarks>
        /// <returns>List of Rss Objects</returns>
        /// <seealso cref="belnetro.Util.RssFeedator.Feedator.GetFeedatorSource"/>
        public static List<Rss> CreateRss()
        {
            //create list of Rss files
            List<Rss> _Rss = new List<Rss>();
            //create rss object
            // Get the url(s)
            Hashtable url = GetFeedatorSource();
            foreach (String item in url.Values)
            {
                //Convert the string to Uri type
                Uri FeedUri;
                Rss _rss = Uri.TryCreate(item, UriKind.Absolute, out FeedUri) ? GetObject(FeedUri) : null;
                //add the file to the list
                _Rss.Add(_rss);
            }
            return _Rss;
        }

        /// <summary>
        /// Create an Rss Object
        /// </summary>
        /// <param name="FeedUri">Requires a specific url to build and rss file</param>
        /// <returns>An Rss object</returns>
        /// <example>
        ///     Rss rss = Feedator.CreateRss(new Uri("url"));
        ///     @foreach(ChannelContent item in rss.Channel.ChannelContent)
        ///     {
        ///     //code
        ///     }
        /// </example>
        public static Rss CreateRss(Uri FeedUri)
        {
            return GetObject(FeedUri);
        }

        /// <summary>
        /// Initialize and Create the Rss Object
        /// </summary>
        /// <param name="FeedUri">Uri of the feed file</param>
        /// <returns>Rss Object</returns>
        private static Rss GetObject(Uri FeedUri)
        {
            Rss _Rss = null;
            HttpWebResponse FeedResponse = null;
            try
            {
                //Create a web request based on the url
                HttpWebRequest FeedRequest = (HttpWebRequest)WebRequest.Create(FeedUri);
                //Get the web response to the web rqeuest
                FeedResponse = (HttpWebResponse)FeedRequest.GetResponse();
                //Make sure the response is a valid type
                if (FeedResponse.StatusCode == HttpStatusCode.OK)
                {
                    //Get the stream (data) from the response
                    Stream FeedStream = FeedResponse.GetResponseStream();
                    //Create a stream reader to read the responsestream
                    StreamReader FeedStreamReader = null;
                    //Set the character set of the stream to read properly
                    if (FeedResponse.CharacterSet == null)
                        FeedStreamReader = new StreamReader(FeedStream);
                    else
                        FeedStreamReader = new StreamReader(FeedStream, Encoding.GetEncoding(FeedResponse.CharacterSet));
                    //Get the xml data and store it in a string
                    string tempXmlString = FeedStreamReader.ReadToEnd();
                    //Instantiate an XmlDocument object and call LoadXml and pass it the string.
                    //This will load the xml document that the string holds
                    XmlDocument tempXmlDocument = new XmlDocument();
                    tempXmlDocument.XmlResolver = null;
                    tempXmlDocument.LoadXml(tempXmlString);
                    //Now call the xml document's gettagbyname
                    XmlNodeList tempXmlNodeList = tempXmlDocument.GetElementsByTagName("channel");
                    //Create our Rss Object
                    _Rss = new Rss();
                    ChannelContent tempChannelContent = null;
                    //Make sure there is only 1 Channel
                    if (tempXmlNodeList.Count == 1)
                    {
                        foreach (XmlNode tempXmlChild in tempXmlNodeList[0].ChildNodes)
                        {
                            //Writes RSS Content
                            if (tempXmlChild.NodeType == XmlNodeType.Element)
                            {
                                //Set the channel object to its appropriate items
                                if (tempXmlChild.Name == _Rss.Channel.Title.Tag) _Rss.Channel.Title.Text = tempXmlChild.InnerText;
                                if (tempXmlChild.Name == _Rss.Channel.Link.Tag) _Rss.Channel.Link.Text = tempXmlChild.InnerText;
                                if (tempXmlChild.Name == _Rss.Channel.Description.Tag) _Rss.Channel.Description.Text = tempXmlChild.InnerText;

                                //get the item nodes
                                //Get the items child nodes
                                if (tempXmlChild.Name == "item")
                                {
                                    if (tempXmlChild.HasChildNodes)
                                    {
                                        if (tempXmlChild.NodeType == XmlNodeType.Element)
                                        {
                                            tempChannelContent = new ChannelContent();

                                            foreach (XmlNode childXmlNode in tempXmlChild.ChildNodes)
                                            {
                                                //Set the channelcontent objects to its appropriate items
                                                if (childXmlNode.Name == tempChannelContent.Title.Tag)
                                                    tempChannelContent.Title.Text = childXmlNode.InnerText;
                                                if (childXmlNode.Name == tempChannelContent.Link.Tag)
                                                    tempChannelContent.Link.Text = childXmlNode.InnerText;
                                                if (childXmlNode.Name == tempChannelContent.Description.Tag)
                                                    tempChannelContent.Description.Text = childXmlNode.InnerText;
                                                if (childXmlNode.Name == tempChannelContent.Author.Tag)
                                                    tempChannelContent.Author.Text = childXmlNode.InnerText;
                                                if (childXmlNode.Name == tempChannelContent.PublishDate.Tag)
                                                    tempChannelContent.PublishDate.Text = childXmlNode.InnerText;
                                                if (childXmlNode.Name == tempChannelContent.Guid.Tag)
                                                    tempChannelContent.Guid.Text = childXmlNode.InnerText;
                                            }
                                            // Add the content into the ChannelContent Container
                                            _Rss.Channel.ChannelContent.Add(tempChannelContent);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    FeedResponse.Close();
                    FeedStreamReader.Close();
                }
                else
                {
                    //return nothing
                    return null;
                }
            }
            catch (Exception)
            {
                //return nothing
                return null;
            }
            finally
            {
                //Give the connection back, also when the status or the xml is not usable
                if (FeedResponse != null) FeedResponse.Close();
            }
            return _Rss;
        }
    }
}
