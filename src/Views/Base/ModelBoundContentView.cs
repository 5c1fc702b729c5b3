/*
 * Provides a content view base typed to its view model, plus helpers that show popups and await
 * the user's answer. Each awaiting helper wraps a dialog view in an InputAlertDialogBase and wires
 * the dialog's button events to that popup's completion source. It then pushes the popup with
 * PopupNavigation, awaits PageClosedTask, and pops the popup before returning the result.
 * DisplayLoading only pushes its popup and returns the view, so the caller must remove it.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using DaltaFen.Controls;
using DaltaFen.ViewModels;
using DaltaFen.Views.Common.PopUps;
using Xamarin.Forms;

namespace DaltaFen.Views.Base
{
    public abstract class ModelBoundContentView<TViewModel> : ContentView 
        where TViewModel : BaseViewModel
    {
        /// <summary>
        /// The as-cast yields null when the binding context is missing or of another type.
        /// </summary>
        protected TViewModel ViewModel => base.BindingContext as TViewModel;

        /// <summary>
        /// This is a write-only typed setter that forwards to the base context and raises the
        /// change notification under this property's name.
        /// </summary>
        public TViewModel BindingContext
        {
            set
            {
                base.BindingContext = value;
                OnPropertyChanged(nameof(BindingContext));
            }
        }
        
        public async Task<bool> YesNoDialog(string title, string yesnoQuestion, string yesBtnText = "YES", string noBtnText = "NO")
        {
            var YesNoDialog = new YesNoDialog(title, yesnoQuestion, yesBtnText, noBtnText);
            var popup = new InputAlertDialogBase<bool>(YesNoDialog);
            // TrySetResult lets only the first tap decide, so a second button press does not
            // throw.
            YesNoDialog.YesButtonEventHandler += (sender, obj) => popup.PageClosedTaskCompletionSource.TrySetResult(true);
            YesNoDialog.NoButtonEventHandler += (sender, obj) => popup.PageClosedTaskCompletionSource.TrySetResult(false);            
            await PopupNavigation.PushAsync(popup);

            var result = await popup.PageClosedTask;

            // PopAsync removes the topmost popup, which is this one only if nothing else was
            // pushed meanwhile.
            await PopupNavigation.PopAsync();
            return result;
        }
        
        public async Task<bool> SimpleDialog(string title, string content, string btnText = "YES")
        {
            var loadingDialog = new DisplayAlertView(title, content, btnText);
            var popup = new InputAlertDialogBase<bool>(loadingDialog);
            loadingDialog.YesButtonEventHandler += (sender, obj) => popup.PageClosedTaskCompletionSource.TrySetResult(true);            
            await PopupNavigation.PushAsync(popup);

            var result = await popup.PageClosedTask;

            await PopupNavigation.PopAsync();
            return result;
        }
        
        /// <summary>
        /// No button handler is attached and nothing here pops the popup, so the caller must
        /// dismiss it.
        /// </summary>
        public async Task<DisplayLoadingView> DisplayLoading(string title, string content, string btnText = "YES")
        {
            var loadingDialog = new DisplayLoadingView(title, content, btnText);
            var popup = new InputAlertDialogBase<bool>(loadingDialog);
            await PopupNavigation.PushAsync(popup);

            return loadingDialog;
        }
        
        //Both yes and no is handled on PageClosedTask, same for closebutton and cancel button
        public async Task<Tuple<bool,string>> YesNoDialogWithReason(string title, string content, string yesBtnText = "YES", string noBtnText = "NO", 
            bool isReasonRequired = true)
        {
            var YesNoDialog = new YesNoDialogWithReasonView(title, content, yesBtnText, noBtnText, "");
            var popup = new InputAlertDialogBase<Tuple<bool, string>>(YesNoDialog);
            YesNoDialog.CloseButtonEventHandler += (sender, obj) =>
            {
                // If a reason is required and the text is empty, the validation label shows and
                // the popup stays open. If no reason is required, an empty text closes it with
                // (true, "").
                if (!isReasonRequired || !String.IsNullOrEmpty(((YesNoDialogWithReasonView)sender).TextInputResult))
                {
                    //success case
                    ((YesNoDialogWithReasonView)sender).IsValidationLabelVisible = false;
                    popup.PageClosedTaskCompletionSource.TrySetResult(new Tuple<bool, string>(true, ((YesNoDialogWithReasonView)sender).TextInputResult));                    
                }
                else
                {
                    //fail case
                    ((YesNoDialogWithReasonView)sender).IsValidationLabelVisible = true;
                }
            };
            // Cancel always completes with (false, "") and does no validation.
            YesNoDialog.CancelButtonEventHandler += (sender, obj) => popup.PageClosedTaskCompletionSource.TrySetResult(new Tuple<bool, string>(false,string.Empty));
            await PopupNavigation.PushAsync(popup);

            var result = await popup.PageClosedTask;

            await PopupNavigation.PopAsync();
            return result;
        }
    }
}
