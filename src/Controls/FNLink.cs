using System;
using System.Drawing;
using Android.Content;
using Android.Net;

namespace IxlaRel.OpenGL.UI.Controls
{
    /// <summary>
    /// A hyperlink control that opens the default application for a given URL when tapped.
    /// </summary>
    public class FNLink : FNLabel
    {
        /// <summary>
        /// The default foreground text color.
        /// </summary>
        public static Color DefaultColor = Color.Blue;

        /// <summary>
        /// Get or set the URL to be opened when the link is tapped.
        /// </summary>
        public string Link { get; set; }

        /// <summary>
        /// Create an FNLink control and add it to a canvas.
        /// </summary>
        /// <param name="canvas">The canvas to which the link control is to be added.</param>
        /// <param name="name">The name of the link.</param>
        /// <param name="text">The text the link should display.</param>
        /// <param name="link">The URL to open when the link is tapped.</param>
        /// <param name="tappedHandler">Handler for a custom Tapped EventHandler, null for default EventHandler.</param>
        public FNLink(FNCanvas canvas, string name, string text = "", string link = "", EventHandler tappedHandler = null)
            : base(canvas, name, text)
        {
            // save the launch property
            Link = link;

            // change some defaults for the parent FNLabel
            Font = canvas.GetFont(0, false, true, false, true);
            // DefaultColor is read at construction, so changing it later affects only links
            // created afterwards.
            TextColor = DefaultColor;
            AutoSize = FNTextAutoSize.WidthHeight;
            TouchEnabled = true;

            // add a handler for the Tapped event
            Tapped += (tappedHandler != null) ? tappedHandler : HandleTapped;
        }

        /// <summary>
        /// Handle the Tapped event by opening the specified link URL.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The event arguments.</param>
        void HandleTapped(object sender, EventArgs e)
        {
            // Without an activity, a tap does nothing.
            if (canvas.Activity != null)
            {
                var uri = Android.Net.Uri.Parse(Link);
                var intent = new Intent(Intent.ActionView, uri);
                // The activity is started only when something can handle the URL; otherwise the
                // tap is silently ignored.
                if (intent.ResolveActivity(canvas.Activity.PackageManager) != null)
                    canvas.Activity.StartActivity(intent);
            }
        }
    }
}
