using System;
using System.Collections.Generic;

namespace CI.WSANative.Web
{

    /// <summary>
    /// Each member returns at once and never calls the response delegate, so no success flag,
    /// string or byte array ever reaches the caller. The delegate takes the success flag first and
    /// the payload second.
    /// </summary>
    public static class WSANativeWeb
    {
        /// <summary>
        /// Get a string response from the web
        /// </summary>
        /// <param name="url">The url to get</param>
        /// <param name="response">The action to handle the response</param>
        public static void GetString(string url, Action<bool, string> response)
        { }
        /// <summary>
        /// Get a byte array response from the web
        /// </summary>
        /// <param name="url">The url to get</param>
        /// <param name="response">The action to handle the response</param>
        public static void GetBytes(string url, Action<bool, byte[]> response)
        { }

        /// <summary>
        /// Post url encoded content
        /// </summary>
        /// <param name="url">The url to post to</param>
        /// <param name="content">The dictionary of url encoded content</param>
        /// <param name="response">The action to handle the response</param>
        public static void PostReturnString(string url, Dictionary<string, string> content, Action<bool, string> response)
        { }

        /// <summary>
        /// Post url encoded content
        /// </summary>
        /// <param name="url">The url to post to</param>
        /// <param name="content">The dictionary of url encoded content</param>
        /// <param name="response">The action to handle the response</param>
        public static void PostReturnBytes(string url, Dictionary<string, string> content, Action<bool, byte[]> response)
        { }
    }

    /// <summary>
    /// Keeps the same four signatures as WSANativeWeb, one for one, so either class can be called
    /// with identical arguments. Here too the response delegate is never called.
    /// </summary>
    public static class WSANativeWebRequest
    {
        /// <summary>
        /// Get a string response from the web
        /// </summary>
        /// <param name="url">The url to get</param>
        /// <param name="response">The action to handle the response</param>
        public static void GetString(string url, Action<bool, string> response)
        { }
        /// <summary>
        /// Get a byte array response from the web
        /// </summary>
        /// <param name="url">The url to get</param>
        /// <param name="response">The action to handle the response</param>
        public static void GetBytes(string url, Action<bool, byte[]> response)
        { }

        /// <summary>
        /// Post url encoded content
        /// </summary>
        /// <param name="url">The url to post to</param>
        /// <param name="content">The dictionary of url encoded content</param>
        /// <param name="response">The action to handle the response</param>
        public static void PostReturnString(string url, Dictionary<string, string> content, Action<bool, string> response)
        { }

        /// <summary>
        /// Post url encoded content
        /// </summary>
        /// <param name="url">The url to post to</param>
        /// <param name="content">The dictionary of url encoded content</param>
        /// <param name="response">The action to handle the response</param>
        public static void PostReturnBytes(string url, Dictionary<string, string> content, Action<bool, byte[]> response)
        { }
    }

    /// <summary>
    /// These are plain settable Action properties rather than events, so assigning one with =
    /// replaces any handler set earlier. Nothing in this class raises them. Create, Destroy and
    /// Navigate return without creating, removing or moving any view.
    /// </summary>
    public static class WSANativeWebView
    {
        /// <summary>
        /// Occurs when top-level navigation to a new document is beginning
        /// </summary>
        public static Action<Uri> NavigationStarting { get; set; }

        /// <summary>
        /// Occurs when the web view control detects unviewable content, such as a Uniform Resource Identifier (URI) scheme that the web view control doesn't support.
        /// </summary>
        public static Action<Uri, Uri> UnviewableContentIdentified { get; set; }

        /// <summary>
        /// Occurs when the Document Object Model (DOM) has completed loading for the top-level document
        /// </summary>
        public static Action<Uri> DOMContentLoaded { get; set; }

        /// <summary>
        /// Creates a new web view
        /// </summary>
        /// <param name="x">The x position for the web view</param>
        /// <param name="y">The y position for the web view</param>
        /// <param name="width">The width of the web view</param>
        /// <param name="height">The height of the web view</param>
        /// <param name="uri">Optional uri to navigate to once created</param>
		public static void Create(int x, int y, int width, int height, Uri uri)
        { }

        /// <summary>
        /// Destroy the web view and remove it from the memory
        /// </summary>
        public static void Destroy()
        { }

        /// <summary>
        /// Navigate to a specific uri
        /// </summary>
        /// <param name="uri">The Uri to navigate to</param>
        public static void Navigate(Uri uri)
        { }
    }
}
