// Stand-in for the Microsoft.Web.WebView2 control: the real package needs the Edge WebView2
// runtime and its Windows-only loader, a browser renderer this machine lacks. It has only the
// members the program uses, keeps what it is handed (the folder mapping, the document, the
// source) and renders nothing.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.Core
{
    public enum CoreWebView2HostResourceAccessKind
    {
        Deny,
        Allow,
        DenyCors
    }

    public class CoreWebView2
    {
        private readonly Dictionary<string, string> _folderMappings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public Task<string> ExecuteScriptAsync(string javaScript)
        {
            // Any script gives the JSON text null; the real control returns the script's JSON
            // result.
            return Task.FromResult("null");
        }

        public Task<string> AddScriptToExecuteOnDocumentCreatedAsync(string javaScript)
        {
            // The real control returns the added script's id.
            return Task.FromResult(string.Empty);
        }

        public void SetVirtualHostNameToFolderMapping(string hostName, string folderPath, CoreWebView2HostResourceAccessKind accessKind)
        {
            _folderMappings[hostName] = folderPath;
        }
    }

    public class CoreWebView2WebMessageReceivedEventArgs : EventArgs
    {
        private readonly string _message;

        public CoreWebView2WebMessageReceivedEventArgs(string message)
        {
            _message = message;
        }

        public string TryGetWebMessageAsString()
        {
            return _message;
        }
    }
}

namespace Microsoft.Web.WebView2.WinForms
{
    public class CoreWebView2CreationProperties
    {
    }

    public class WebView2 : Control, ISupportInitialize
    {
        private string _document = string.Empty;

        public bool AllowExternalDrop { get; set; }

        public CoreWebView2CreationProperties? CreationProperties { get; set; }

        public Color DefaultBackgroundColor { get; set; }

        public double ZoomFactor { get; set; } = 1D;

        public CoreWebView2? CoreWebView2 { get; private set; }

        public Uri Source { get; set; } = new Uri("about:blank");

        public event EventHandler<CoreWebView2WebMessageReceivedEventArgs>? WebMessageReceived;

        public Task EnsureCoreWebView2Async()
        {
            CoreWebView2 ??= new CoreWebView2();
            return Task.CompletedTask;
        }

        public void NavigateToString(string htmlContent)
        {
            _document = htmlContent;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
