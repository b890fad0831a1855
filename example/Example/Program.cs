/*
 * Command-line entry point that chooses one of two modes from its arguments. "format" reads a file
 * and prints it as highlighted HTML through the string extension ToString(language, quoted, true).
 * "rss" builds an HtmlHelper over an empty view context and prints what FeedatorRss renders,
 * either for the one given feed or for the configured ones. Any other argument list prints the
 * usage line and returns 1.
 */
using System;
using System.IO;
using System.Web.Mvc;
using belnetro.Util;
using belnetro.Util.RssFeedator;

namespace Example
{
    /// <summary>
    /// Formats a source file to highlighted HTML, or renders RSS feeds as an MVC view would.
    /// </summary>
    class Program
    {
        class ViewDataContainer : IViewDataContainer
        {
            public ViewDataDictionary ViewData { get; set; }
        }

        static int Main(string[] args)
        {
            // Enum.IsDefined with a string matches member names exactly, case included, so a
            // misspelt language falls through to the usage line instead of making Enum.Parse
            // throw.
            if (args.Length >= 3 && args[0] == "format" && Enum.IsDefined(typeof(SourceCodeLanguage), args[1]))
            {
                SourceCodeLanguage language = (SourceCodeLanguage)Enum.Parse(typeof(SourceCodeLanguage), args[1]);
                Console.WriteLine(File.ReadAllText(args[2]).ToString(language, args.Length > 3 && args[3] == "quoted", true));
                return 0;
            }
            if (args.Length >= 1 && args.Length <= 2 && args[0] == "rss")
            {
                HtmlHelper helper = new HtmlHelper(new ViewContext(), new ViewDataContainer { ViewData = new ViewDataDictionary() });
                Console.WriteLine(args.Length == 2 ? helper.FeedatorRss(new Uri(args[1])) : helper.FeedatorRss());
                return 0;
            }
            Console.WriteLine("usage: Example.exe format <" + string.Join("|", Enum.GetNames(typeof(SourceCodeLanguage))) + "> <file> [quoted] | Example.exe rss [<feed url>]");
            return 1;
        }
    }
}
