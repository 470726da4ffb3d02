/*
 * A picker that shows the ToString text of each item in a bound sequence and keeps a two-way
 * SelectedItem in step with the built-in SelectedIndex. A new ItemsSource rebuilds the text list
 * and then reselects. Setting SelectedItem raises ItemSelected and looks up its position. A
 * changed index is mapped back to the item at that position. On iOS, selection changes are
 * reported only when the user finishes with the picker.
 */
using System;
using System.Collections;
using System.Linq;

using Xamarin.Forms;
using ui = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Picker;

namespace S9MobileViewApp.Pages
{
	public class Combobox : Picker
	{
		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(Combobox), null, BindingMode.OneWay, null, OnItemsSourceChanged);
		public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(Combobox), null, BindingMode.TwoWay, null, OnSelectedItemChanged);
		public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Combobox), 15.0, BindingMode.OneWay);

		public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

		public Combobox()
		{
			SelectedIndexChanged += (o, e) =>
			{
				// Clearing the items for a new ItemsSource that still holds the selected item keeps
				// it; OnItemsSourceChanged selects it again once the items are back.
				if (SelectedIndex < 0 && Items.Count == 0 && ItemsSource != null && ItemsSource.Cast<object>().Contains(SelectedItem))
					return;
				// A negative index, a null source or an empty source all clear SelectedItem.
				if (SelectedIndex < 0 || ItemsSource == null || !ItemsSource.GetEnumerator().MoveNext())
				{
					SelectedItem = null;
				}
				else
				{
					int index = 0;
					foreach (var item in ItemsSource)
					{
						if (index == SelectedIndex)
						{
							SelectedItem = item;
							break;
						}
						index++;
					}
				}
			};

			ui.SetUpdateMode(On<Xamarin.Forms.PlatformConfiguration.iOS>(), Xamarin.Forms.PlatformConfiguration.iOSSpecific.UpdateMode.WhenFinished);
		}

		public IEnumerable ItemsSource
		{
			get { return (IEnumerable)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}

		public object SelectedItem
		{
			get { return GetValue(SelectedItemProperty); }
			set
			{
				// This is a reference comparison, so assigning the same object again does nothing.
				// That stops the loop in which the setter changes SelectedIndex and the index
				// handler assigns the same item back.
				if (SelectedItem != value)
				{
					SetValue(SelectedItemProperty, value);
					InternalUpdateSelectedIndex();
				}
			}
		}

		public double FontSize
		{
			get { return (double)GetValue(FontSizeProperty); }
			set { SetValue(FontSizeProperty, value); }
		}

		private void InternalUpdateSelectedIndex()
		{
			var index = -1;

			if (ItemsSource != null)
			{
				int currentIndex = 0;

				foreach (var item in ItemsSource)
				{
					// Null items never match, so a null SelectedItem gives -1. With duplicates the
					// first match wins: for ["a","b","a"] with "a" selected, the index is 0.
					if (item != null && item.Equals(SelectedItem))
					{
						index = currentIndex;
						break;
					}

					currentIndex++;
				}
			}

			SelectedIndex = index;
		}

		private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var combobox = (Combobox)bindable;

			// Replacing a source with null leaves the old items and selection in place. Only a
			// null-to-null change clears them.
			if (object.Equals(newValue, null) && !object.Equals(oldValue, null))
			{
				return;
			}

			combobox.Items.Clear();

			if (!object.Equals(newValue, null))
			{
				foreach (var item in (IEnumerable)newValue)
				{
					combobox.Items.Add(item.ToString());
				}
			}

			combobox.InternalUpdateSelectedIndex();
		}

		private static void OnSelectedItemChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var combobox = (Combobox)bindable;

			// The event fires with the new item before SelectedIndex is recomputed.
			combobox.ItemSelected?.Invoke(combobox, new SelectedItemChangedEventArgs(newValue));

			combobox.InternalUpdateSelectedIndex();
		}
	}
}
