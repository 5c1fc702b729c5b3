/*
 * A Picker bound to a list of SelectListItem that keeps the native selected index and a bindable
 * SelectedItem in step, matching items by their Value. Setting ItemsSource or DisplayProperty, or
 * changing an observable source, rebuilds the shown labels and reselects the earlier item.
 * Choosing a row in the picker writes the matching source item back to SelectedItem through the
 * two-way binding. Labels come from the property named by DisplayProperty, or from ToString when
 * none is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using DaltaFen.Code.Constants;
using Xamarin.Forms;

namespace DaltaFen.Controls
{
    public class ExtendedPicker : Picker
    {
        /// <summary>
        /// Two-way, so a row the user picks flows back to the bound view-model property.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(SelectListItem), typeof(ExtendedPicker), null, BindingMode.TwoWay, propertyChanged: OnSelectedItemChanged);
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ExtendedPicker), null, BindingMode.TwoWay, propertyChanged: OnItemsSourceChanged);
        public static readonly BindableProperty DisplayPropertyProperty = BindableProperty.Create(nameof(DisplayProperty), typeof(string), typeof(ExtendedPicker), null, BindingMode.TwoWay, propertyChanged: OnDisplayPropertyChanged);

        public ExtendedPicker()
        {
            SelectedIndexChanged += OnSelectedIndexChanged;
        }

        public IList<SelectListItem> ItemsSource
        {
            get => (IList<SelectListItem>)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public SelectListItem SelectedItem
        {
            get => (SelectListItem)GetValue(SelectedItemProperty);
            set
            {
                SetValue(SelectedItemProperty, value);

                // A null item clears the selection, since index -1 means nothing is chosen.
                if (SelectedItem == null)
                {
                    SelectedIndex = -1;
                    return;
                }

                // Matches by Value, not by reference: with source values a, b, c and a new item of
                // value b, index 1 is chosen. An item that is absent from the source, or a missing
                // source, also clears the selection.
                var selectedItem = ItemsSource?.FirstOrDefault(c => c.Value == SelectedItem.Value);

                if (selectedItem == null)
                {
                    SelectedIndex = -1;
                    return;
                }

                SelectedIndex = ItemsSource.IndexOf(selectedItem);
            }
        }

        public string DisplayProperty
        {
            get => (string)GetValue(DisplayPropertyProperty);
            set => SetValue(DisplayPropertyProperty, value);
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Maps the picker row back to the source item, which relies on the rows lining up
            // one-to-one with ItemsSource.
            SelectedItem = SelectedIndex != -1 ? ItemsSource[SelectedIndex] : null;
        }

        private static void OnSelectedItemChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var extendedPicker = (ExtendedPicker)bindable;

            // The binding system sets the value without going through the CLR setter, so the
            // setter's index logic is run here as well.
            extendedPicker.SelectedItem = (SelectListItem)newValue;

            if (extendedPicker.ItemsSource == null || extendedPicker.SelectedItem == null)
            {
                return;
            }

            var index = 0;

            foreach (var item in extendedPicker.ItemsSource)
            {
                if (item.Value == extendedPicker.SelectedItem.Value)
                {
                    extendedPicker.SelectedIndex = index;
                    return;
                }

                index++;
            }
        }

        private static void OnDisplayPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var extendedPicker = (ExtendedPicker)bindable;
            extendedPicker.DisplayProperty = (string)newValue;
            LoadItemsAndSetSelected(bindable);
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = (ExtendedPicker)bindable;
            picker.ItemsSource = (IList<SelectListItem>)newValue;

            // The old collection is unhooked so it stops rebuilding this picker, and the new one
            // is hooked so adds and removals trigger a rebuild.
            if (oldValue is INotifyCollectionChanged oldValueINotifyCollectionChanged)
            {
                oldValueINotifyCollectionChanged.CollectionChanged -= picker.OnItemsSourceCollectionChanged;
            }

            if (newValue is INotifyCollectionChanged newValueINotifyCollectionChanged)
            {
                newValueINotifyCollectionChanged.CollectionChanged += picker.OnItemsSourceCollectionChanged;
            }

            LoadItemsAndSetSelected(bindable);
        }

        private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => LoadItemsAndSetSelected(this);

        private static void LoadItemsAndSetSelected(BindableObject bindable)
        {
            var picker = (ExtendedPicker)bindable;
            // Clearing the items nulls SelectedItem, so the selection is kept to be found again.
            var selected = picker.SelectedItem;

            picker.Items?.Clear();

            if (picker.ItemsSource == null)
            {
                return;
            }

            var index = 0;
            foreach (var item in picker.ItemsSource)
            {
                var label = string.Empty;

                // Finds the named property by reflection, ignoring case; when no such property
                // exists, the label stays empty.
                if (picker.DisplayProperty != null)
                {
                    var propInfo = item.GetType().GetRuntimeProperties().FirstOrDefault(p => string.Equals(p.Name, picker.DisplayProperty, StringComparison.OrdinalIgnoreCase));

                    if (propInfo != null)
                    {
                        label = propInfo.GetValue(item).ToString();
                    }
                }
                else
                {
                    label = item.ToString();
                }

                // A label that is already shown is not added a second time.
                if (!picker.Items.Contains(label))
                {
                    picker.Items.Add(label);
                }

                // Reselects the row whose Value equals the item saved before the clear.
                if (selected != null)
                {
                    if (selected.Value == item.Value)
                    {
                        picker.SelectedIndex = index;
                    }
                }

                index++;
            }

            if(picker.ItemsSource.Count == picker.Items.Count -1)
            {
                picker.SelectedIndex++;
            }
        }
    }
}
