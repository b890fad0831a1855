// Stand-in for the browser engine's DOM (see WebBrowser.cs): a document, its elements and element
// lists, read from the tree that HtmlAgilityPack parses. Tag names come back lower case, in
// TagName and in OuterHTML alike.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HtmlAgilityPack;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
#pragma warning disable 0067
    abstract class Node : INode
    {
        /// <summary>
        /// Every DOM member of this base throws NotSupportedException, where a browser DOM would
        /// insert, remove or report nodes, and the events are declared but never raised.
        /// </summary>
        public INode InsertBefore(INode newChild, INode refChild) { throw new NotSupportedException(); }
        public INode ReplaceChild(INode newChild, INode oldChild) { throw new NotSupportedException(); }
        public INode RemoveChild(INode child) { throw new NotSupportedException(); }
        public INode AppendChild(INode child) { throw new NotSupportedException(); }
        public void FireEvent(string eventName) { throw new NotSupportedException(); }
        public void AttachEventHandler(string eventName, EventHandler handler) { throw new NotSupportedException(); }
        public void DetachEventHandler(string eventName, EventHandler handler) { throw new NotSupportedException(); }
        public void AttachEventHandler(string eventName, Delegate handler) { throw new NotSupportedException(); }
        public void DetachEventHandler(string eventName, Delegate handler) { throw new NotSupportedException(); }
        public IAttributeCollection Attributes { get { throw new NotSupportedException(); } }
        public INodeList ChildNodes { get { throw new NotSupportedException(); } }
        public INode FirstChild { get { throw new NotSupportedException(); } }
        public INode LastChild { get { throw new NotSupportedException(); } }
        public string LocalName { get { throw new NotSupportedException(); } }
        public INode Next { get { throw new NotSupportedException(); } }
        public IDocument Owner { get { throw new NotSupportedException(); } }
        public INode Parent { get { throw new NotSupportedException(); } }
        public INode Previous { get { throw new NotSupportedException(); } }
        public NodeType Type { get { throw new NotSupportedException(); } }
        public string Value { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public IntPtr AccessibleObject { get { throw new NotSupportedException(); } }

        public event NodeEventHandler Click;
        public event NodeEventHandler DoubleClick;
        public event NodeEventHandler KeyDown;
        public event NodeEventHandler KeyPress;
        public event NodeEventHandler KeyUp;
        public event NodeEventHandler MouseDown;
        public event NodeEventHandler MouseEnter;
        public event NodeEventHandler MouseLeave;
        public event NodeEventHandler MouseMove;
        public event NodeEventHandler MouseOver;
        public event NodeEventHandler MouseUp;
        public event NodeEventHandler OnFocus;
        public event NodeEventHandler OnBlur;
    }

    class Document : Node, IDocument
    {
        readonly HtmlDocument html = new HtmlDocument();
        readonly string url;

        public Document(string url)
        {
            this.url = url;
            html.LoadHtml("<html><head></head><body></body></html>");
        }

        public string Url
        {
            get { return url; }
        }

        /// <summary>
        /// The text becomes the whole document; like a browser, it puts html and body around text
        /// that has none.
        /// </summary>
        public void Write(string text)
        {
            // Only html, and body when missing, are wrapped around the text; no head is added, so
            // a written document can lack one, unlike a browser, which always builds a head.
            html.LoadHtml(text);
            if (html.DocumentNode.Descendants("html").Any())
                return;
            if (!html.DocumentNode.Descendants("body").Any())
                text = "<body>" + text + "</body>";
            html.LoadHtml("<html>" + text + "</html>");
        }

        public IElement Body
        {
            get
            {
                HtmlNode body = html.DocumentNode.Descendants("body").FirstOrDefault();
                return body == null ? null : new Element(body);
            }
        }

        public IElementCollection GetElementsByTagName(string id)
        {
            return new ElementCollection(html.DocumentNode.Descendants(id.ToLowerInvariant()));
        }

        /// <summary>
        /// These document members throw NotSupportedException, where a browser document would
        /// create, find or report what they name.
        /// </summary>
        public IAttribute CreateAttribute(string name) { throw new NotSupportedException(); }
        public IElement CreateElement(string tagName) { throw new NotSupportedException(); }
        public IElement GetElementById(string id) { throw new NotSupportedException(); }
        public IElement GetElement(int x, int y) { throw new NotSupportedException(); }
        public string InvokeScript(string script) { throw new NotSupportedException(); }
        public IElement Active { get { throw new NotSupportedException(); } }
        public string ActiveLinkColor { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public IElementCollection Anchors { get { throw new NotSupportedException(); } }
        public IElementCollection Applets { get { throw new NotSupportedException(); } }
        public string Background { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public string BackColor { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public string Charset { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public string Cookie { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public IElement DocumentElement { get { throw new NotSupportedException(); } }
        public IDocumentType DocType { get { throw new NotSupportedException(); } }
        public string Domain { get { throw new NotSupportedException(); } }
        public string ForeColor { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public IElementCollection Forms { get { throw new NotSupportedException(); } }
        public IElementCollection Images { get { throw new NotSupportedException(); } }
        public IDOMImplementation Implementation { get { throw new NotSupportedException(); } }
        public string LinkColor { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public IElementCollection Links { get { throw new NotSupportedException(); } }
        public IStylesheetList Stylesheets { get { throw new NotSupportedException(); } }
        public string Title { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public string VisitedLinkColor { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public IWindow Window { get { throw new NotSupportedException(); } }
        public event EventHandler LoadStopped;
    }

    class Element : Node, IElement
    {
        readonly HtmlNode node;

        public Element(HtmlNode node)
        {
            this.node = node;
        }

        public IElementCollection Children
        {
            get { return new ElementCollection(node.ChildNodes.Where(child => child.NodeType == HtmlNodeType.Element)); }
        }

        public string TagName
        {
            get { return node.Name; }
        }

        public string OuterHTML
        {
            get { return node.WriteTo(); }
            set { throw new NotSupportedException(); }
        }

        public string InnerText
        {
            get { return HtmlEntity.DeEntitize(node.InnerText); }
            set { throw new NotSupportedException(); }
        }

        public string OuterText
        {
            get { return InnerText; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Attribute access, focus, scrolling, layout sizes and InnerHTML all throw here, where a
        /// browser element reads or changes them.
        /// </summary>
        public IElement AppendChild(IElement child) { throw new NotSupportedException(); }
        public void Blur() { throw new NotSupportedException(); }
        public void Focus() { throw new NotSupportedException(); }
        public bool HasAttribute(string name) { throw new NotSupportedException(); }
        public string GetAttribute(string name) { throw new NotSupportedException(); }
        public IElementCollection GetElementsByTagName(string id) { throw new NotSupportedException(); }
        public void ScrollIntoView(bool alignWithTop) { throw new NotSupportedException(); }
        public void SetAttribute(string name, string value) { throw new NotSupportedException(); }
        public IElementCollection All { get { throw new NotSupportedException(); } }
        public int ClientWidth { get { throw new NotSupportedException(); } }
        public int ClientHeight { get { throw new NotSupportedException(); } }
        public int ScrollHeight { get { throw new NotSupportedException(); } }
        public int ScrollWidth { get { throw new NotSupportedException(); } }
        public int ScrollLeft { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public int ScrollTop { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public int OffsetHeight { get { throw new NotSupportedException(); } }
        public int OffsetWidth { get { throw new NotSupportedException(); } }
        public int OffsetLeft { get { throw new NotSupportedException(); } }
        public int OffsetTop { get { throw new NotSupportedException(); } }
        public IElement OffsetParent { get { throw new NotSupportedException(); } }
        public string InnerHTML { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public string Style { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public int TabIndex { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public bool Disabled { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public Stream ContentStream { get { throw new NotSupportedException(); } }
    }

    class ElementCollection : ArrayList, IElementCollection
    {
        public ElementCollection(IEnumerable<HtmlNode> nodes)
        {
            foreach (HtmlNode node in nodes)
                Add(new Element(node));
        }

        /// <summary>
        /// Indexing through INodeList or IElementCollection throws, unlike a DOM list, which
        /// returns the item at that index; the ArrayList indexer and enumeration still give the
        /// Element objects.
        /// </summary>
        INode INodeList.this[int index] { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        IElement IElementCollection.this[int index] { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
    }
#pragma warning restore 0067
}
