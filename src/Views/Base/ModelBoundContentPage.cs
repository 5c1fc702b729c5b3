/*
 * Gives pages a typed view model over their binding context and awaitable popup dialogs. Most
 * dialog methods wrap a view in an InputAlertDialogBase, route the view's button events to the
 * popup's task completion source, push the popup, await PageClosedTask, then pop it and return the
 * answer. DisplayLoading differs: it pushes without awaiting or popping and returns the view to
 * the caller.
 */
using System;
using System.Threading.Tasks;
using DaltaFen.Controls;
using DaltaFen.Views.Common.PopUps;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;

namespace DaltaFen.Views.Base
{
	public abstract class ModelBoundContentPage<TViewModel> : ContentPage where TViewModel : DaltaFen.ViewModels.BaseViewModel
	{
		/// <summary>
		/// Null when no context is set or it is not a TViewModel, because the cast uses as.
		/// </summary>
		protected TViewModel ViewModel => base.BindingContext as TViewModel;

		/// <summary>
		/// The new modifier hides the base property only for callers typed as this page; assigning
		/// through a plain ContentPage reference skips the extra notification. The property is
		/// setter-only, so reads go through ViewModel.
		/// </summary>
		public new TViewModel BindingContext
		{
			set
			{
				base.BindingContext = value;
				OnPropertyChanged("BindingContext");
			}
		}
        public async Task<bool> YesNoDialog(string title, string yesnoQuestion, string yesBtnText = "Yes", string noBtnText = "No")
        {
            var YesNoDialog = new YesNoDialog(title, yesnoQuestion, yesBtnText, noBtnText);
            var popup = new InputAlertDialogBase<bool>(YesNoDialog);
            // The first answer completes the task; a later tap on either button is ignored.
            YesNoDialog.YesButtonEventHandler += (sender, obj) => popup.PageClosedTaskCompletionSource.TrySetResult(true);
            YesNoDialog.NoButtonEventHandler += (sender, obj) => popup.PageClosedTaskCompletionSource.TrySetResult(false);
            await PopupNavigation.PushAsync(popup, true);
            bool resultPopup = await popup.PageClosedTask;
            // PopAsync removes whichever popup is on top, so this relies on the dialog still being
            // topmost when the answer arrives.
            await PopupNavigation.PopAsync();
            return resultPopup;
        }

        public async Task<bool> SimpleDialog(string title, string content, string btnText= "Yes")
        {
            var alert = new DisplayAlertView(title, content, btnText);
            var popup = new InputAlertDialogBase<bool>(alert);
            // Only one button is wired, so once answered the result is always true.
            alert.YesButtonEventHandler += (sender, obj) => popup.PageClosedTaskCompletionSource.TrySetResult(true);
            await PopupNavigation.PushAsync(popup, true);
            var simplePopup = await popup.PageClosedTask;
            await PopupNavigation.PopAsync();
            return simplePopup;
        }

        /// <summary>
        /// Nothing here pops this popup, so it stays on screen until the caller closes it through
        /// the returned view.
        /// </summary>
        public async Task<DisplayLoadingView> DisplayLoading(string title, string content, string btnText = "YES")
        {
            var alert = new DisplayLoadingView(title, content,btnText);
            var popup = new InputAlertDialogBase<bool>(alert);
            await PopupNavigation.PushAsync(popup, true);           
            return alert;
        }

        public async Task<Tuple<bool, string>> YesNoDialogWithReason(string title, string content, string yesBtnText = "YES", string noBtnText = "CANCEL", string labeltext = "", bool isReasonRequired = true)
        {
            var alert = new YesNoDialogWithReasonView(title, content, yesBtnText, noBtnText,labeltext);
            var popup = new InputAlertDialogBase<Tuple<bool, string>>(alert);

            alert.CloseButtonEventHandler += (sender, obj) =>
            {
                // Completes only when no reason is required or the text is non-empty; with
                // isReasonRequired true and empty text, the validation label shows and the task
                // stays pending, keeping the dialog open.
                if (!(isReasonRequired && String.IsNullOrEmpty(((YesNoDialogWithReasonView)sender).TextInputResult)))
                {
                    ((YesNoDialogWithReasonView)sender).IsValidationLabelVisible = false;
                    popup.PageClosedTaskCompletionSource.TrySetResult(new Tuple<bool, string>(true, ((YesNoDialogWithReasonView)sender).TextInputResult));
                }
                else
                {
                    ((YesNoDialogWithReasonView)sender).IsValidationLabelVisible = true;
                }
            };
            // Cancel bypasses validation and yields false with an empty reason.
            alert.CancelButtonEventHandler += (sender, obj) => popup.PageClosedTaskCompletionSource.TrySetResult(new Tuple<bool, string>(false, String.Empty));
            await PopupNavigation.PushAsync(popup,true);

            var textInputPopup = await popup.PageClosedTask;
            await PopupNavigation.PopAsync();

            return textInputPopup;
        }
    }
}
