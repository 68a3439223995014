/*
 * Replaces the profile photo from the personal settings screen. A tap starts a background task
 * that checks photo permission, lets the user pick an image and decodes it to a Bitmap. The bitmap
 * goes to the externally set GetCroppedImage delegate, whose callback passes non-empty cropped
 * bytes to ChangeFotoCmd.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Microsoft.Maui.Media;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using System;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.Core.ViewModels.Cabinet.Settings;

namespace Meldabex.Droid.Phone.Views.Cabinet.Settings
{
    public class SettingsPersonalFragment : MvvmCross.Platforms.Android.Views.Fragments.MvxFragment
	{
		CancellationTokenSource cts;
		Button changePhotoButton;
		public Action<Bitmap, Action<byte[]>> GetCroppedImage { get; set; }

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			this.EnsureBindingContextIsSet(inflater);
			return this.BindingInflate(Resource.Layout.Settings_Personal, null);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			changePhotoButton = view.FindViewById<Button>(Resource.Id.changePhotoButton);
			changePhotoButton.Click += OnChangePhotoClick;
		}

		void OnChangePhotoClick(object sender, EventArgs e)
		{
			// The view model is untyped here, so it is pattern-matched to SettingsViewModel. Any
			// other type, or a load in progress, makes the tap do nothing.
			if (ViewModel is not SettingsViewModel vm || vm.Loading)
				return;
			// Cancelling the previous source makes an earlier pick that is still running stop at
			// its next cancellation check instead of delivering a second photo.
			cts?.Cancel();
			cts = new CancellationTokenSource();
			Task.Run(() => ChangePhotoTask(cts.Token), cts.Token);
		}

		public override void OnDestroyView()
		{
			// This pairs with the += in OnViewCreated, so a button from a destroyed view no longer
			// calls into this fragment.
			if (changePhotoButton is not null)
				changePhotoButton.Click -= OnChangePhotoClick;
			base.OnDestroyView();
		}

		async Task ChangePhotoTask(CancellationToken ct)
		{
			var bitmap = await SelectPhoto(ct);
			if (ct.IsCancellationRequested)
				ct.ThrowIfCancellationRequested();
			if (bitmap is null)
				return;
			GetCroppedImage?.Invoke(bitmap, croppedImageByteArray =>
			{
				if (croppedImageByteArray is not null && croppedImageByteArray.Length > 0
				&& ViewModel is SettingsViewModel vm)
					vm.ChangeFotoCmd?.Execute(croppedImageByteArray);
			});
		}

		async Task<Bitmap> SelectPhoto(CancellationToken ct)
		{
			try
			{
				// A denied permission returns null, which ends the flow silently. An exception
				// from the permission calls is swallowed and the picker is tried anyway.
				var status = await Microsoft.Maui.ApplicationModel.Permissions.CheckStatusAsync<Microsoft.Maui.ApplicationModel.Permissions.Photos>();
				if (status != Microsoft.Maui.ApplicationModel.PermissionStatus.Granted)
					status = await Microsoft.Maui.ApplicationModel.Permissions.RequestAsync<Microsoft.Maui.ApplicationModel.Permissions.Photos>();
				if (status != Microsoft.Maui.ApplicationModel.PermissionStatus.Granted)
					return null;
			}
			catch (Exception) { }
			if (ct.IsCancellationRequested)
				ct.ThrowIfCancellationRequested();

			var photo = await MediaPicker.Default.PickPhotoAsync();
			if (ct.IsCancellationRequested)
				ct.ThrowIfCancellationRequested();
			Bitmap bitmap = null;
			// Any failure here, including a null pick result, is caught and leaves bitmap null,
			// which ChangePhotoTask treats as nothing to do.
			try
			{
				bitmap = BitmapFactory.DecodeStream(await photo.OpenReadAsync());
			}
			catch { }
			return bitmap;
		}
	}
}
