/*
 * An Entry subclass that passes every property change straight on to the base Entry handling.
 */
using Xamarin.Forms;

namespace DaltaFen.Controls
{
    public class AdminEntry : Entry
    {
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }
    }
}
