/*
 * A TimePicker with a nullable time kept in step with the base Time: a change to Time or losing
 * focus copies Time into NullableTime, and a non-null NullableTime is pushed into Time. While
 * NullableTime is null, Format is swapped for the placeholder text so the placeholder shows
 * instead of a time. The first non-null binding context captures the original format, which
 * UpdateDate restores once a value exists; before that capture nothing is restored.
 */
using System;
using DaltaFen.Code.Extensions;
using Xamarin.Forms;

namespace DaltaFen.Controls
{
    public class NullableTimePicker : TimePicker
    {
        public static readonly BindableProperty PlaceHolderProperty =
            BindableProperty.Create(nameof(PlaceHolder), typeof(string), typeof(NullableTimePicker), "");
        /// <summary>
        /// TwoWay lets a bound source receive picked times and clear the value.
        /// </summary>
        public static readonly BindableProperty NullableTimeProperty = BindableProperty
            .Create(nameof(NullableTime), typeof(TimeSpan?), typeof(NullableTimePicker), null, BindingMode.TwoWay);

        /// <summary>
        /// FontSize is a plain property, not a BindableProperty, so bindings cannot target it.
        /// </summary>
        public int _fontSize;

        public static readonly BindableProperty MinimumTimeProperty =
            BindableProperty.Create(nameof(MinimumTime), typeof(TimeSpan?), typeof(NullableTimePicker), new TimeSpan(0, 0, 0));

        /// <summary>
        /// The default upper bound is 24 hours, that is one whole day as a TimeSpan.
        /// </summary>
        public static readonly BindableProperty MaximumTimeProperty =
            BindableProperty.Create(nameof(MaximumTime), typeof(TimeSpan?), typeof(NullableTimePicker), new TimeSpan(24, 0, 0));

        public static readonly BindableProperty DefaultTimeProperty =
            BindableProperty.Create(nameof(DefaultTime), typeof(TimeSpan?), typeof(NullableTimePicker), null);

        /// <summary>
        /// Null until the first non-null binding context.
        /// </summary>
        public string _originalFormat;

        public NullableTimePicker()
        {
            // This format becomes _originalFormat unless Format is changed before a binding
            // context arrives.
            Format = "hh:mm tt";
            // Closing the picker fills NullableTime even when the picked time equals Time (midnight,
            // or the time shown before the value was cleared), which raises no Time change.
            Unfocused += (sender, e) => AssignValue();
        }

        public int FontSize
        {
            get {
                return _fontSize;
            }
            set {
                _fontSize = value;

            }
        }

        public string PlaceHolder
        {
            get
            {
                return (string)GetValue(PlaceHolderProperty);
            }
            set
            {
                SetValue(PlaceHolderProperty, value);
            }
        }

        public TimeSpan? NullableTime
        {
            get
            {
                return (TimeSpan?)GetValue(NullableTimeProperty);
            }
            set
            {

                // SetValue raises OnPropertyChanged, which copies a non-null value into Time;
                // bindings write through SetValue and skip this setter, so for bound changes only
                // that handler updates the format.
                SetValue(NullableTimeProperty, value);
                UpdateDate();
            }
        }

        void UpdateDate()
        {
            if (NullableTime.HasValue)
            {
                if (_originalFormat != null)
                    Format = _originalFormat;
            }
            else
            {
                // With no value, the placeholder text replaces the format string itself.
                Format = PlaceHolder;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext != null)
            {
                // The format is captured once, before the placeholder can replace it.
                if (_originalFormat == null)
                    _originalFormat = Format;
                UpdateDate();
            }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Every Time change, from the user or from NullableTime, feeds back into NullableTime;
            // the loop ends because storing an equal value raises no further change.
            if (propertyName == TimeProperty.PropertyName)
            {
                AssignValue();
            }

            if (propertyName == NullableTimeProperty.PropertyName)
            {
                // Clearing leaves Time as it was; only the format swap hides the old time.
                if (NullableTime != null)
                {
                    Time = NullableTime.Value;
                    var defaultTime = new TimeSpan(0, 0, 0, 0);

                    // Setting Time to midnight when it is already midnight raises no Time change,
                    // so the format is restored here. The check compares display strings, so
                    // 00:00:30 also matches "12:00 AM".
                    if (Time.Display() == defaultTime.Display())
                        UpdateDate();
                }
            }
        }

        public TimeSpan? DefaultTime
        {
            get
            {
                return (TimeSpan?)GetValue(DefaultTimeProperty);
            }
            set
            {
                SetValue(DefaultTimeProperty, value);
            }
        }

        public TimeSpan? MinimumTime
        {
            get
            {
                return (TimeSpan?)GetValue(MinimumTimeProperty);
            }
            set
            {
                SetValue(MinimumTimeProperty, value);
            }
        }

        public TimeSpan? MaximumTime
        {
            get
            {
                return (TimeSpan?)GetValue(MaximumTimeProperty);
            }
            set
            {
                SetValue(MaximumTimeProperty, value);
            }
        }

        public void CleanDate()
        {
            NullableTime = null;
            UpdateDate();
        }

        public void AssignValue()
        {
            // Copies Time even when the user did not change it, so losing focus turns a null value
            // into the time currently shown.
            NullableTime = Time;
            UpdateDate();
        }
    }
}
