/*
 * A Label subclass that adds no members or behaviour of its own.
 */
using Xamarin.Forms;
namespace DaltaFen.Controls
{
    public class HtmlLabel : Label
    {
        public HtmlLabel()
        {
        }
    }
}
