/*
 * Checks that the location, date, change frequency and priority set on a StandardSitemapUrl read
 * back unchanged through a SitemapUrl variable.
 */
using System;
using belnetro.Util.SitemapWriter;
using Xunit;

namespace belnetro.Tests
{
    public class SitemapWriterTests
    {
        [Fact]
        public void StandardSitemapUrlCarriesTheEntryOfSitemapUrl()
        {
            // The variable is declared as SitemapUrl, so each assertion below reads through that
            // type's members.
            SitemapUrl url = new StandardSitemapUrl { Location = "http://127.0.0.1/a", LastModified = new DateTime(2026, 12, 14), ChangeFrequency = "daily", Priority = 0.8 };
            Assert.Equal("http://127.0.0.1/a", url.Location);
            Assert.Equal(new DateTime(2026, 12, 14), url.LastModified);
            Assert.Equal("daily", url.ChangeFrequency);
            Assert.Equal(0.8, url.Priority);
        }
    }
}
