// Stand-in for the browser engine. Mono's WinForms WebBrowser loads the assembly named mono-webkit
// and creates Mono.WebKit.WebBrowser when MONO_BROWSER_ENGINE=webkit is set. It renders nothing:
// navigating gives a blank document, and the document keeps what is written to it as a tree that
// HtmlAgilityPack parses, for WebBrowser, HtmlDocument and HtmlElement to read.
using System;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
#pragma warning disable 0067
    public class WebBrowser : IWebBrowser, INavigation
    {
        Document document;

        /// <summary>
        /// Returns true without creating a view for the handle, where the engine would build one to
        /// draw into; Resize and Shutdown do nothing either.
        /// </summary>
        public bool Load(IntPtr handle, int width, int height)
        {
            return true;
        }

        public void Resize(int width, int height)
        {
        }

        public void Shutdown()
        {
        }

        public IDocument Document
        {
            get { return document; }
        }

        public INavigation Navigation
        {
            get { return this; }
        }

        public void Go(string url)
        {
            Go(url, LoadFlags.None);
        }

        /// <summary>
        /// Loads a blank document (about: addresses only) and raises the load events in the order
        /// a browser does.
        /// </summary>
        public void Go(string url, LoadFlags flags)
        {
            // Any address other than about: throws here, where a browser engine would fetch and
            // show it.
            if (!url.StartsWith("about:", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("Only about: addresses can be loaded: " + url);
            LoadStartedEventArgs started = new LoadStartedEventArgs(url, null);
            if (LoadStarted != null)
                LoadStarted(this, started);
            if (started.Cancel)
                return;
            document = new Document(url);
            if (LoadCommited != null)
                LoadCommited(this, new LoadCommitedEventArgs(url));
            if (LoadFinished != null)
                LoadFinished(this, new LoadFinishedEventArgs(url));
        }

        /// <summary>
        /// Focus, rendering of given HTML, script and history navigation all throw, where the
        /// engine would carry them out.
        /// </summary>
        public void FocusIn(FocusOption focus) { throw new NotSupportedException(); }
        public void FocusOut() { throw new NotSupportedException(); }
        public void Activate() { throw new NotSupportedException(); }
        public void Deactivate() { throw new NotSupportedException(); }
        public void Render(byte[] data) { throw new NotSupportedException(); }
        public void Render(string html) { throw new NotSupportedException(); }
        public void Render(string html, string uri, string contentType) { throw new NotSupportedException(); }
        public void ExecuteScript(string script) { throw new NotSupportedException(); }
        public bool Initialized { get { throw new NotSupportedException(); } }
        public IWindow Window { get { throw new NotSupportedException(); } }
        public bool Offline { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

        public bool Back() { throw new NotSupportedException(); }
        public bool Forward() { throw new NotSupportedException(); }
        public void Home() { throw new NotSupportedException(); }
        public void Reload() { throw new NotSupportedException(); }
        public void Reload(ReloadOption option) { throw new NotSupportedException(); }
        public void Stop() { throw new NotSupportedException(); }
        public void Go(int index) { throw new NotSupportedException(); }
        public void Go(int index, bool relative) { throw new NotSupportedException(); }
        public bool CanGoBack { get { throw new NotSupportedException(); } }
        public bool CanGoForward { get { throw new NotSupportedException(); } }
        public int HistoryCount { get { throw new NotSupportedException(); } }

        public event NodeEventHandler KeyDown;
        public event NodeEventHandler KeyPress;
        public event NodeEventHandler KeyUp;
        public event NodeEventHandler MouseClick;
        public event NodeEventHandler MouseDoubleClick;
        public event NodeEventHandler MouseDown;
        public event NodeEventHandler MouseEnter;
        public event NodeEventHandler MouseLeave;
        public event NodeEventHandler MouseMove;
        public event NodeEventHandler MouseUp;
        public event EventHandler Focus;
        public event CreateNewWindowEventHandler CreateNewWindow;
        public event AlertEventHandler Alert;
        public event LoadStartedEventHandler LoadStarted;
        public event LoadCommitedEventHandler LoadCommited;
        public event ProgressChangedEventHandler ProgressChanged;
        public event LoadFinishedEventHandler LoadFinished;
        public event StatusChangedEventHandler StatusChanged;
        public event SecurityChangedEventHandler SecurityChanged;
        public event ContextMenuEventHandler ContextMenuShown;
        public event NavigationRequestedEventHandler NavigationRequested;
    }
#pragma warning restore 0067
}
