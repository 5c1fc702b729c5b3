/*
 * A View with a bindable Uri string and a single registered string callback; InvokeAction hands
 * incoming text to that callback until Cleanup removes it.
 */
using System;
using Xamarin.Forms;

namespace DaltaFen.Controls
{
    public class HybridWebView : View
    {
        /// <summary>
        /// A single slot: each RegisterAction replaces the previous callback.
        /// </summary>
        private Action<string> action;

        public static readonly BindableProperty UriProperty = BindableProperty.Create(
            propertyName: "Uri",
            returnType: typeof(string),
            declaringType: typeof(HybridWebView),
            defaultValue: default(string));

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        public void RegisterAction(Action<string> callback)
        {
            action = callback;
        }

        public void Cleanup()
        {
            // After this, InvokeAction does nothing until a new callback is registered.
            action = null;
        }

        public void InvokeAction(string data)
        {
            // Null data or no callback is ignored without error.
            if (action == null || data == null)
            {
                return;
            }

            action.Invoke(data);
        }
    }
}
