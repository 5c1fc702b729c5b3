using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace DaltaFen.Views.MyChallenges.ReportScore
{
    public partial class ReportScorePage : ReportScorePageXaml
    {
        public static ReportScoreViewModel vm = null;
        public static ReportScorePage _page = null;
        public static bool IsWizardStarted { get; set; }
        public static IList<Page> PagesToRemove { get; set; }
        public ReportScorePage(bool isWizard)
        {
            InitializeComponent();
            _page = this;
            NavigationPage.SetBackButtonTitle(this, string.Empty);
            PagesToRemove = new List<Page>();
            IsWizardStarted = isWizard;
        }

        private void SetToolBarItems()
        {
            ToolbarItems.Clear();

            var saveItem = new ToolbarItem()
            {
                Text = "SAVE",
            };

            saveItem.Clicked += (o, ea) => BtnSubmit_OnClicked(o, ea);

            ToolbarItems.Add(saveItem);
        }

        protected override void OnDisappearing()
        {
            if (vm.WinnerId.HasValue)
            {
                IsWizardStarted = false;
            }
            base.OnDisappearing();
        }

        public async void BackToMyChallenges()
        {
            await Navigation.PopAsync(false);
        }
    }
}
