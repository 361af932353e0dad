using IxlaRel.OpenGL.UI.Controls;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using System;

namespace IxlaRel.OpenGL.UI.RealWearSupport
{
    /// <summary>
    /// Class wrapper for use with a FNCommand.
    /// </summary>
    public class RwFnCommandWrapper : RwFnControlWrapper
    {
        /// <summary>
        /// Invoked on each tap; may be null, in which case a tap does nothing.
        /// </summary>
        private Action action;

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="fnControl"></param>
        /// <param name="action"></param>
        /// <param name="activeCheck"></param>
        public RwFnCommandWrapper(FNControl fnControl, Action action, Func<bool> activeCheck) : base(fnControl, activeCheck)
        {
            this.action = action;
        }

        /// <summary>
        /// RealWear tap handler.
        /// </summary>
        public override void Tap()
        {
            // Null-conditional so a command registered without an action is still shown and
            // speakable but inert.
            action?.Invoke();
        }
    }
}
