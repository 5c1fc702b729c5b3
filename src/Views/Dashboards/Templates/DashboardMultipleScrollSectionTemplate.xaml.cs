using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.Dashboards.Templates
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class DashboardMultipleScrollSectionTemplate : ContentView
	{
		public DashboardMultipleScrollSectionTemplate ()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// Empty, but the XAML Tapped attribute needs this handler by name.
		/// </summary>
		void OnTapGestureRecognizerTapped (object sender, EventArgs args)
		{
		}
	}
}
