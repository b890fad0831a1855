/*
 * Plain holder for one sitemap url entry: four fields behind get/set properties, with no check on
 * any value, so a priority outside 0.0 to 1.0 or a null location is kept as given. The class is
 * abstract and its constructor protected, so only a derived type can be created.
 */
using System;

namespace belnetro.Util.SitemapWriter
{
    /// <summary>
    /// The data of one url entry of a sitemap, named as the sitemaps.org protocol names it:
    /// loc, lastmod, changefreq and priority.
    /// </summary>
    public abstract class SitemapUrl
    {
        private string _location;
        /// <summary>
        /// Until set, LastModified is DateTime.MinValue and Priority is 0, as the language zeroes
        /// fields.
        /// </summary>
        private DateTime _lastModified;
        private string _changeFrequency;
        private double _priority;

        public string Location
        {
            get
            {
                return _location;
            }
            set
            {
                _location = value;
            }
        }

        public DateTime LastModified
        {
            get
            {
                return _lastModified;
            }
            set
            {
                _lastModified = value;
            }
        }

        public string ChangeFrequency
        {
            get
            {
                return _changeFrequency;
            }
            set
            {
                _changeFrequency = value;
            }
        }

        public double Priority
        {
            get
            {
                return _priority;
            }
            set
            {
                _priority = value;
            }
        }

        protected SitemapUrl()
        {
        }
    }
}
