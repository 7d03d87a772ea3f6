// Plain stand-in for the WebView2 browser control, which does not run here. It shows the page
// handed to NavigateToString, or the local file that Source names, as plain text with the markup
// removed, and nothing for about:blank.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2Environment
    {
    }
}

namespace Microsoft.Web.WebView2.WinForms
{
    using Microsoft.Web.WebView2.Core;

    public class CoreWebView2CreationProperties
    {
        public string UserDataFolder { get; set; }
    }

    public class WebView2 : Control, ISupportInitialize
    {
        private readonly TextBox page = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
        private Uri source;

        public WebView2()
        {
            page.BackColor = Color.White;
            Controls.Add(page);
        }

        public bool AllowExternalDrop { get; set; }

        public CoreWebView2CreationProperties CreationProperties { get; set; }

        public Color DefaultBackgroundColor { get; set; }

        /// <summary>
        /// Only stored here: unlike the real control, where ZoomFactor scales the page, the text
        /// shown keeps its size whatever the value.
        /// </summary>
        public double ZoomFactor { get; set; }

        public Uri Source
        {
            get { return source; }
            set
            {
                source = value;
                page.Text = value != null && value.IsFile ? PlainText(File.ReadAllText(value.LocalPath)) : "";
            }
        }

        public void NavigateToString(string htmlContent)
        {
            page.Text = PlainText(htmlContent);
        }

        /// <summary>
        /// Finishes at once and starts no browser, unlike the real control, which creates its
        /// CoreWebView2 before the task completes.
        /// </summary>
        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment = null)
        {
            return Task.FromResult(0);
        }

        private static string PlainText(string html)
        {
            string text = Regex.Replace(html, @"<(script|style|head)\b.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<(br|/p|/h\d|/div|/tr|/li)\b[^>]*>", "\r\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", "");
            return WebUtility.HtmlDecode(text).Replace("\r\n", "\n").Replace("\n", "\r\n").Trim();
        }

        public void BeginInit() { }

        public void EndInit() { }
    }
}
