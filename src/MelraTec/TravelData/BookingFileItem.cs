using System;
using Travelport.MvvmHelper.ViewModels;
using Travelport.TravelData;
using MelraTec.ViewModels;

namespace MelraTec.TravelData
{
    /// <summary>
    /// Base for remark items; subclasses override Text to read and write their own remark.
    /// </summary>
    public class BookingFileItem : ViewModelBase
    {
		// BASE CLASS USED TO HOLD A REMARK OR COMMENT
		// TEXT MUST BE OVERRIDEN
		public string text;

		public object InstanceVM { get; set; }

        bool isSelected;

		/// <summary>
		/// The BookingFile object that this passenger is associated with
		/// </summary>
		public BookingFile BookingFile { get; set; }
		/// <summary>
		/// Identifies if the item is selected
		/// </summary>
		public bool IsSelected
		{
			get
			{
				return this.isSelected;
			}
			set
			{
				// Tells the item's list view model, so its count and select-all box refresh.
				this.isSelected = value;
				((BookingFileItemViewModel)InstanceVM).UpdateItems();
				
			}
		}

		/// <summary>
		/// An empty property name tells WPF bindings that every property changed.
		/// </summary>
		public void UpdateFields()
		{
			OnPropertyChanged(String.Empty);
		}
		/// <summary>
		/// The short description of the comment. StartsWith the selection 
		/// </summary>
		public virtual string Text
		{
			get { return this.text; }
			set
			{ 
				this.text = value;
				OnPropertyChanged("Text");
			}
		}
	}
}
