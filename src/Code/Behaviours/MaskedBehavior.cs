using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace DaltaFen.Code.Behaviours
{
    /// <summary>
    /// Keeps an Entry's text in the shape of Mask: each X takes one typed character and every
    /// other mask character is put in between, e.g. "XX/XX" turns 1225 into 12/25.
    /// </summary>
    public class MaskedBehavior : Behavior<Entry>
    {
        public string Mask { get; set; }

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }

        void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewTextValue) || string.IsNullOrEmpty(Mask))
                return;
            var typed = e.NewTextValue.Where(c => c == 'X' || !Mask.Contains(c)).ToList();
            var masked = new StringBuilder();
            var next = 0;
            foreach (var maskChar in Mask)
            {
                if (next >= typed.Count)
                    break;
                masked.Append(maskChar == 'X' ? typed[next++] : maskChar);
            }
            if (masked.ToString() != e.NewTextValue)
                ((Entry)sender).Text = masked.ToString();
        }
    }

    public class NextMaskBehavior : MaskedBehavior
    {
    }
}
