/*
 * Builds the view from its paired XAML markup when it is constructed.
 */
using Xamarin.Forms;

namespace DaltaFen.Views.Common
{
    public partial class BrandBlock : ContentView
    {
        public BrandBlock()
        {
            InitializeComponent();
        }
    }
}
