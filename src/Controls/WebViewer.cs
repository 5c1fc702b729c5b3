/*
 * A WebView that exposes a JavaScript-evaluating function, taking a script string and returning a
 * Task<string>, as a bindable property whose default mode is OneWayToSource.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DaltaFen.Controls
{
    public class WebViewer : WebView
    {
        /// <summary>
        /// OneWayToSource sends whatever function is assigned on the control to the bound source
        /// property, and the control never reads the source's value.
        /// </summary>
        public static BindableProperty EvaluateJavascriptProperty = BindableProperty.Create(
                            propertyName:nameof(EvaluateJavascript),
                            returnType:typeof(Func<string, Task<string>>),
                            declaringType:typeof(WebViewer),
                            defaultValue:null,
                            defaultBindingMode:BindingMode.OneWayToSource);


        public Func<string, Task<string>> EvaluateJavascript
        {
            get
            {
                // Null until something assigns a function, so callers must check before invoking.
                return (Func<string, Task<string>>)GetValue(EvaluateJavascriptProperty);
            }
            set
            {
                SetValue(EvaluateJavascriptProperty, value);
            }
        }
    }
}
