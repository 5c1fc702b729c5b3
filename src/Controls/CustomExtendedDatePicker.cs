using System;
using Xamarin.Forms;

namespace DaltaFen.Controls
{
    /// <summary>
    /// A DatePicker whose date may be empty. NullableDate is filled when a date is picked, and also
    /// when the picker closes, so picking the date it already shows (today) counts.
    /// </summary>
    public class CustomExtendedDatePicker : DatePicker
    {
        public static readonly BindableProperty NullableDateProperty = BindableProperty
            .Create(nameof(NullableDate), typeof(DateTime?), typeof(CustomExtendedDatePicker), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((CustomExtendedDatePicker)bindable).UpdateDate());

        public CustomExtendedDatePicker()
        {
            DateSelected += (sender, e) => NullableDate = e.NewDate;
            Unfocused += (sender, e) => NullableDate = Date;
            UpdateDate();
        }

        public DateTime? NullableDate
        {
            get { return (DateTime?)GetValue(NullableDateProperty); }
            set { SetValue(NullableDateProperty, value); }
        }

        public string OriginalFormat { get; set; } = "d";

        void UpdateDate()
        {
            if (NullableDate.HasValue)
            {
                Date = NullableDate.Value;
                Format = OriginalFormat;
            }
            else
            {
                Format = " ";
            }
        }
    }
}
