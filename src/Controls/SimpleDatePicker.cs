/*
 * A DatePicker subclass that adds only a plain integer FontSize backed by a public field; it is
 * not bindable, so bindings cannot target it.
 */
using Xamarin.Forms;
namespace DaltaFen.Controls
{
    public class SimpleDatePicker : DatePicker
    {
        public int _fontSize;
        public SimpleDatePicker()
        {
        }
        public int FontSize
        {
            get
            {
                return _fontSize;
            }
            set
            {
                _fontSize = value;
            }
        }
    }
}
