/*
 * Pairs a shown Text with its Value. The profile's time zone list is built from these.
 */
namespace DaltaFen.Code.Constants
{
    public class SelectListItem
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }
}
