/*
 * A Button subclass whose constructor is empty, so it behaves as Button.
 */
using Xamarin.Forms;

namespace DaltaFen.Controls
{
    public class CustomButtonV1 : Button
    {
        public CustomButtonV1()
        {
        }
    }
}
