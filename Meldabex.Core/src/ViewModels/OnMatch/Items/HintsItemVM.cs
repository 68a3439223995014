/*
 * Read-only wrapper exposing a Hint's title and description for binding; ShowDetailsCmd, created
 * once on first read, hands this item to the owner's OnSelected callback, and does nothing while
 * none is set.
 */
using System;
using MvvmCross.Commands;
using Meldabex.API.Models;

namespace Meldabex.Core.ViewModels.OnMatch.Items
{
	public class HintsItemVM
	{
		internal Hint Model { get; }

		public string Title
		{
			get => Model.Title;
		}

		public string Description
		{
			get => Model.Description;
		}

		public Action<HintsItemVM> OnSelected { get; set; }

		private IMvxCommand _showDetailsCmd;

		public IMvxCommand ShowDetailsCmd => _showDetailsCmd ?? (_showDetailsCmd = new MvxCommand(() =>
		{
			OnSelected?.Invoke(this);
		}));

		public HintsItemVM(Hint model)
		{
			Model = model;
		}
	}
}
