/*
 * Integration tests for the Feedator RSS reader. FeedServer is an xUnit class fixture shared by
 * the tests of FeedatorTests: it runs an HttpListener on a free loopback port, answers requests on
 * a background thread, and sets the FeedatorSource keys in appSettings before any test runs. The
 * tests fetch and parse single feeds through Feedator.CreateRss, read the configured sources and
 * their feeds, and render both through the HtmlHelper extension FeedatorRss. They check the parsed
 * values and the HTML, including the null or empty results for feeds that cannot be read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web.Mvc;
using belnetro.Util.RssFeedator;
using Xunit;

namespace belnetro.Tests
{
    /// <summary>
    /// Serves an RSS 2.0 feed for any path ending in ".xml" on 127.0.0.1, 202 with a body that is no feed
    /// for "/accepted" and 404 for other paths, and names two of its feeds and a missing one as the
    /// Feedator sources in appSettings.
    /// </summary>
    public sealed class FeedServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();

        public FeedServer()
        {
            // HttpListener accepts only prefixes that end in a slash, so Root ends in one and the
            // paths below are appended straight to it.
            Root = "http://127.0.0.1:" + FreePort() + "/";
            listener.Prefixes.Add(Root);
            listener.Start();
            // A background thread does not keep the test process alive; it serves one request at a
            // time, in the order they arrive.
            new Thread(Serve) { IsBackground = true }.Start();
            // Mono's System.Web puts its own configuration system in place the first time
            // HttpUtility runs; outside a hosted site its appSettings hold nothing from this
            // project. Start it now so that every test reads the sources set here.
            System.Web.HttpUtility.HtmlEncode(string.Empty);
            // The 000 key holds 3, as many as the sources set under 001 to 003; the test of
            // configured sources expects only those three keys back.
            ConfigurationManager.AppSettings.Set("FeedatorSource000", "3");
            ConfigurationManager.AppSettings.Set("FeedatorSource001", Root + "first.xml");
            ConfigurationManager.AppSettings.Set("FeedatorSource002", Root + "second.xml");
            // This path has no .xml ending, so the server answers 404 and this third source cannot
            // be read.
            ConfigurationManager.AppSettings.Set("FeedatorSource003", Root + "missing");
        }

        public string Root { get; private set; }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // GetContext throws once Dispose closes the listener, and returning then ends the
                // thread.
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                string path = context.Request.Url.AbsolutePath;
                if (path.EndsWith(".xml"))
                {
                    // The body is encoded as iso-8859-1, matching its XML declaration and the
                    // Content-Type, so the é in the title reads back as é only if the reader
                    // honours that charset. The title also carries the path, which tells first.xml
                    // and second.xml apart, and the entities in the descriptions are there to be
                    // decoded.
                    byte[] body = Encoding.GetEncoding("iso-8859-1").GetBytes(
                        "<?xml version=\"1.0\" encoding=\"iso-8859-1\"?><rss version=\"2.0\"><channel>" +
                        "<title>Café " + path + "</title><link>http://127.0.0.1/site/project/feeds/rss</link><description>Changes &amp; news</description>" +
                        "<item><title>First</title><link>http://127.0.0.1/site/1</link><description>One &lt; two</description><author>ann@example.org</author><pubDate>Mon, 07 Dec 2026 10:00:00 GMT</pubDate><guid>g1</guid></item>" +
                        "<item><title>Second</title><link>http://127.0.0.1/site/2</link><description>&lt;div&gt;Two&lt;/div&gt;</description><author>bob@example.org</author><pubDate>Tue, 08 Dec 2026 11:00:00 GMT</pubDate><guid>g2</guid></item>" +
                        "</channel></rss>");
                    context.Response.ContentType = "application/rss+xml; charset=iso-8859-1";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                else if (path == "/accepted")
                {
                    context.Response.StatusCode = 202;
                    // A success code other than 200, with 1000 zero bytes as the body, which are
                    // no feed.
                    context.Response.OutputStream.Write(new byte[1000], 0, 1000);
                }
                else
                    context.Response.StatusCode = 404;
                // Close sends the response, so a 404 goes out with an empty body.
                context.Response.Close();
            }
        }

        /// <summary>
        /// Binding to port 0 lets the system pick a free port, which is read back and released for
        /// the caller to use.
        /// </summary>
        static int FreePort()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            return port;
        }

        /// <summary>
        /// Nothing listens on the port just released, so a request to this address fails to
        /// connect.
        /// </summary>
        public static Uri Unreachable()
        {
            return new Uri("http://127.0.0.1:" + FreePort() + "/feed.xml");
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    public class FeedatorTests : IClassFixture<FeedServer>
    {
        class ViewDataContainer : IViewDataContainer
        {
            public ViewDataDictionary ViewData { get; set; }
        }

        readonly FeedServer server;
        /// <summary>
        /// xUnit creates a new FeedatorTests for every test, so each test gets its own helper,
        /// while the FeedServer fixture is shared.
        /// </summary>
        readonly HtmlHelper helper = new HtmlHelper(new ViewContext(), new ViewDataContainer { ViewData = new ViewDataDictionary() });

        public FeedatorTests(FeedServer server)
        {
            this.server = server;
        }

        [Fact]
        public void CreateRssReadsOneFeedAndGivesNullWhenItCannotBeRead()
        {
            // A response that is not 200 OK gives null, and gives its connection back.
            for (int i = 0; i < 3; i++)
                Assert.Null(Feedator.CreateRss(new Uri(server.Root + "accepted")));
            Rss rss = Feedator.CreateRss(new Uri(server.Root + "first.xml"));
            Assert.Equal("Café /first.xml", rss.Channel.Title.Text);
            Assert.Equal("http://127.0.0.1/site/project/feeds/rss", rss.Channel.Link.Text);
            // Entities come back decoded: &amp; as & here, and &lt;div&gt; as <div> in the second
            // item.
            Assert.Equal("Changes & news", rss.Channel.Description.Text);
            Assert.Equal(new[] { "First", "Second" }, rss.Channel.ChannelContent.Select(c => c.Title.Text));
            ChannelContent second = rss.Channel.ChannelContent[1];
            Assert.Equal("http://127.0.0.1/site/2", second.Link.Text);
            Assert.Equal("<div>Two</div>", second.Description.Text);
            Assert.Equal("bob@example.org", second.Author.Text);
            Assert.Equal("Tue, 08 Dec 2026 11:00:00 GMT", second.PublishDate.Text);
            Assert.Equal("g2", second.Guid.Text);

            // Both a failed connection and a 404 give null rather than an exception.
            Assert.Null(Feedator.CreateRss(FeedServer.Unreachable()));
            Assert.Null(Feedator.CreateRss(new Uri(server.Root + "missing")));
        }

        [Fact]
        public void FeedatorRssRendersOneFeedAndNothingWhenItCannotBeRead()
        {
            string html = helper.FeedatorRss(new Uri(server.Root + "first.xml"));
            Assert.StartsWith("<div><div><p class=\"heading\"><a target=\"_blank\" href=\"http://127.0.0.1/site/\">Caf", html);
            Assert.Contains("<p class=\"headingDesc\">Changes &amp; news</p>", html);
            // The first description is written encoded inside a subheadingDesc paragraph, while
            // the second, which is markup, is written as is with no paragraph around it.
            Assert.Contains("<p class=\"subheading\"><a target=\"_blank\" href=\"http://127.0.0.1/site/1\">First</a></p><p class=\"subheadingDesc\">One &lt; two</p>", html);
            Assert.Contains("<p class=\"smalltext\">Changed by ann@example.org on Mon, 07 Dec 2026 10:00:00 GMT</p>", html);
            Assert.Contains("</p><div>Two</div><p class=\"smalltext\">Changed by bob@example.org on Tue, 08 Dec 2026 11:00:00 GMT</p>", html);

            // An unreadable feed renders as an empty string, not as null.
            Assert.Equal(string.Empty, helper.FeedatorRss(FeedServer.Unreachable()));
        }

        [Fact]
        public void ConfiguredSourcesAreReadAndRendered()
        {
            Hashtable sources = Feedator.GetFeedatorSource();
            Assert.Equal(3, sources.Count);
            Assert.Equal(server.Root + "first.xml", sources["FeedatorSource001"]);
            Assert.Equal(server.Root + "second.xml", sources["FeedatorSource002"]);
            Assert.Equal(server.Root + "missing", sources["FeedatorSource003"]);

            List<Rss> feeds = Feedator.CreateRss();
            // The feeds come back in no fixed order, and the missing source yields a null entry,
            // not a dropped one. OrderBy(t == null) puts null last because false sorts before
            // true, and ThenBy sorts the titles, so {"Café /second.xml", null, "Café /first.xml"}
            // becomes first, second, null.
            Assert.Equal(new[] { "Café /first.xml", "Café /second.xml", null }, feeds.Select(r => r == null ? null : r.Channel.Title.Text).OrderBy(t => t == null).ThenBy(t => t));

            string html = helper.FeedatorRss();
            // Rendering all configured sources writes plain p elements with no class names, unlike
            // the single-feed form. Each feed gives its heading, channel description, item title,
            // item description and Changed by line in that order.
            Assert.Contains("/first.xml</p><p>Changes &amp; news</p><p>First</p><p>One &lt; two</p><p>Changed by ann@example.org on Mon, 07 Dec 2026 10:00:00 GMT</p>", html);
            Assert.Contains("/second.xml</p>", html);
            Assert.Contains("<p>Second</p><div>Two</div><p>Changed by bob", html);
        }
    }
}
