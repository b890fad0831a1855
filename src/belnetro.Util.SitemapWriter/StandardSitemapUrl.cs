/*
 * Declares a SitemapUrl subclass that adds no members or behavior of its own.
 */
namespace belnetro.Util.SitemapWriter
{
    public class StandardSitemapUrl : SitemapUrl
    {
        public StandardSitemapUrl()
        {            
        }
    }
}
