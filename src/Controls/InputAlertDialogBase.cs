/*
 * A popup page that shows the given view over a 40% black backdrop and exposes a Task<T> that
 * finishes when a result is set on its completion source.
 */
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace DaltaFen.Controls
{
    public class InputAlertDialogBase<T> : PopupPage
    {
        public InputAlertDialogBase(View contentBody)
        {
            Content = contentBody;
            BackgroundColor = new Color(0, 0, 0, 0.4);
            // The setter is public, so replacing the source also changes the task that
            // PageClosedTask returns.
            PageClosedTaskCompletionSource = new TaskCompletionSource<T>();
        }

        public Task<T> PageClosedTask
        {
            get { return PageClosedTaskCompletionSource.Task; }
        }

        public TaskCompletionSource<T> PageClosedTaskCompletionSource { get; set; }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the back button does not close
            // the popup.
            return true;
        }

        // Invoked when background is clicked
        protected override bool OnBackgroundClicked()
        {
            // Returning false keeps the popup open when its backdrop is tapped.
            return false;
        }
    }
}
