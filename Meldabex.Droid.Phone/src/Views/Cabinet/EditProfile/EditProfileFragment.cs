/*
 * Edits one piece of personal data chosen by the view model's DataType. For a family member it
 * hides the text editor and shows a recycler of family entries. Otherwise it sets the text field's
 * input type, and for a birth date it turns the field into a tap target that opens a
 * DatePickerDialog. The fragment is that dialog's listener, so the picked date comes back through
 * OnDateSet and goes to SetDateTimeOffsetCmd.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Meldabex.Droid.Phone.Views._base;
using Meldabex.Droid.Phone.Enums;
using Meldabex.Droid.Phone.Base.Adapters;
using Meldabex.Droid.Phone.Base.Controls;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Core.ViewModels.Cabinet.Settings;
using Meldabex.Core.ViewModels.Cabinet.EditProfile;
using Android.Text;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using System;
using Android.Runtime;
using Android.App;
using MvvmCross.DroidX.RecyclerView;

namespace Meldabex.Droid.Phone.Views.Cabinet.EditProfile
{
	public class EditProfileFragment : MeldabexCommonFragment<EditProfileViewModel>, DatePickerDialog.IOnDateSetListener
	{
		public EditProfileFragment() : base(Resource.Layout.Cabinet_EditProfile)
		{
			StatusBarType = StatusBarType.White;
		}

		public void OnDateSet(DatePicker view, int year, int month, int dayOfMonth)
		{
			try
			{
				// DatePicker months run 0–11 and DateTime months run 1–12, so picking March
				// arrives as month 2 and becomes new DateTime(y, 3, d). The offset is taken from
				// the device's local time zone.
				var dateTimeOffset = new DateTimeOffset(new DateTime(year, month + 1, dayOfMonth));
				ViewModel?.SetDateTimeOffsetCmd?.Execute(dateTimeOffset);
			}
			catch { }
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			var editDataView = view.FindViewById(Resource.Id.editDataView);
			var recycler = view.FindViewById<MvxRecyclerView>(Resource.Id.recycler);
			var isFamilyMemberEdit = ViewModel.DataType == PersonalDataTypes.FamilyMember;
			if (!isFamilyMemberEdit)
				SetTextInputType(ViewModel.DataType, view.FindViewById<ValidateTextInputEditText>(Resource.Id.detailsEditText));
			// Exactly one area is visible: the editor when isFamilyMemberEdit is false, the
			// recycler when it is true.
			editDataView.Visibility = isFamilyMemberEdit.ToInvertedVisibility();
			recycler.Visibility = isFamilyMemberEdit.ToVisibility();
			recycler.Adapter = new MvxRecyclerAdapterWithHeaderAndFooter(BindingContext, MvxRecyclerAdapterWithHeaderAndFooter.HeaderLayoutNotUsed, Resource.Layout.family_spinner_dialog, false);
		}

		void SetTextInputType(PersonalDataTypes dataType, ValidateTextInputEditText validateTextInputEditText)
		{
			switch (ViewModel.DataType)
			{
				default: break;
				// A birth date is not typed. With focus disabled the keyboard stays closed, and a
				// tap opens the date picker instead.
				case PersonalDataTypes.BirthDate:
					validateTextInputEditText.Focusable = false;
					validateTextInputEditText.Clickable = true;
					validateTextInputEditText.Click += ValidateTextInputEditText_Click;
					break;
				case PersonalDataTypes.Email: validateTextInputEditText.InputType = InputTypes.TextVariationEmailAddress; break;
				case PersonalDataTypes.Phone:
				case PersonalDataTypes.Address:
				case PersonalDataTypes.Passport:
				case PersonalDataTypes.Surname: validateTextInputEditText.InputType = InputTypes.TextFlagCapWords; break;
				case PersonalDataTypes.FirstName: validateTextInputEditText.InputType = InputTypes.TextVariationPhonetic; break;
			}
		}

		void ValidateTextInputEditText_Click(object sender, EventArgs e)
		{
			var date = ViewModel.DateTimeOffset.DateTime;
			// The month is reduced by one for the picker's zero-based months, which reverses the
			// +1 in OnDateSet.
			var picker = new DatePickerDialog(Context, this, date.Year, date.Month - 1, date.Day);
			picker.Show();
		}
	}
}
