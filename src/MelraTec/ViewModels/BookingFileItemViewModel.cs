/*
 * View model for a checkable list of booking file items, with a tri-state select-all value and a
 * "Type (selected/total)" label. InstanceData holds the items and List exposes it to bindings.
 * Selection's getter is derived from SelectedItems, while its setter marks every item, calls
 * UpdateFields on each, and then raises change notifications through UpdateItems.
 */
namespace MelraTec.ViewModels
{
    using Travelport.MvvmHelper.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using MelraTec.TravelData;

    public class BookingFileItemViewModel : ViewModelBase
    {
        public ObservableCollection<BookingFileItem> InstanceData { get; set; }

        #region Properties
        /// <summary>
        /// The selected items
        /// </summary>
        private bool? selection;
        /// <summary>
        /// The getter returns false when nothing is selected (including an empty list), true when
        /// all items are, and null for a partial selection; for example, 2 of 5 selected gives
        /// null.
        /// </summary>
        public bool? Selection
        {
            get
            {
                if(SelectedItems.Count == 0)
                {
                    selection = false;
                }
                else if (SelectedItems.Count == InstanceData.Count)
                {
                    selection = true;
                }
                else
                {
                    selection = null;
                }
                return selection;
            }
            set
            {
                // Null and false both clear every item, so only true selects all.
                if (value ==  true)
                {
                    List.ToList().ForEach(p => p.IsSelected = true);
                }
                else
                {
                    List.ToList().ForEach(p => p.IsSelected = false);
                }

                List.ToList().ForEach(p => p.UpdateFields());

                // The stored field is recomputed on the next get, so this assignment has no
                // lasting effect on what is read.
                selection = value;
                UpdateItems();
            }
        }

        public ObservableCollection<BookingFileItem> SelectedItems
        {
            get
            {
                // Builds a new filtered collection on each read, so adding to or removing from it
                // does not change any item.
                return new ObservableCollection<BookingFileItem>(InstanceData.Where(p => p.IsSelected.Equals(true)));

            }
        }

        public string LabelType { get; set; }

        public virtual string Label
        {
            get
            {
                int intTotal = 0;
                int intSelected = 0;
                if (InstanceData != null)
                {
                    intTotal = InstanceData.Count;
                    intSelected = SelectedItems.Count;
                }

                // With LabelType "Segments" and 2 of 5 items selected this gives "Segments (2/5)";
                // with null InstanceData it gives "Segments (0/0)".
                return $"{LabelType} ({intSelected}/{intTotal})";
            }
        }

        public ObservableCollection<BookingFileItem> List
        {
            get
            {
                return InstanceData;
            }
            // Only Label is notified here; call UpdateItems to refresh the List and Selection
            // bindings too.
            set
            {
                InstanceData = value;
                OnPropertyChanged("Label");
            }
        }
        #endregion

        /// <summary>
        /// Call after item selections change so the bound list, the select-all check box and the
        /// count label all recompute.
        /// </summary>
        public void UpdateItems()
        {
            OnPropertyChanged("List");
            OnPropertyChanged("Selection");
            OnPropertyChanged("Label");
        }
    }
}
