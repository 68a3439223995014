/*
 * Builds a button whose label follows its type. Setting TypeButton raises change notification and
 * recomputes Title, so the constructor's assignment also sets the first label. A click passes the
 * current type to the callback supplied by the caller, which decides what the tap does.
 */
using MvvmCross.Commands;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Media.Items.Podcasts.Items
{
    public class MediaPodcastButtonItemViewModel : BaseItemViewModel
    {
        #region Fields
        
        private readonly Func<TypeEpisodeButtonEnum, Task> func;

        #endregion

        #region Constructor 
        
        public MediaPodcastButtonItemViewModel(TypeEpisodeButtonEnum type, Func<TypeEpisodeButtonEnum, Task> func)
        {
            this.func = func;
            TypeButton = type;
            // The callback is stored before TypeButton is set, but the setter never calls it.
            ClickCommand = new MvxAsyncCommand(ClicAsync);
        }
        #endregion

        #region Properties 
        private TypeEpisodeButtonEnum typeButton;
        public TypeEpisodeButtonEnum TypeButton
        {
            get => typeButton;
            set
            {
                SetProperty(ref typeButton, value, nameof(TypeButton));
                // Runs after the type changes, so Title always matches the current type.
                // GoToPodcast and any other value fall into default and keep the old title.
                UpdateTitle();
            }
        }

        private string title;
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value, nameof(Title));
        }
        #endregion 

        #region Commands 
        public ICommand ClickCommand { get; }
        #endregion

        #region methods 
        
        private Task ClicAsync()
        {
            // Reads TypeButton at click time, so a type changed after construction is what the
            // callback receives.
            return func.Invoke(TypeButton);
        }
        private void UpdateTitle()
        {
            switch (TypeButton)
            {
                case TypeEpisodeButtonEnum.AddToSelected:
                    Title = "ДОБАВИТЬ В ИЗБРАННОЕ";
                    break;
                case TypeEpisodeButtonEnum.DeleteFromSelected:
                    Title = "УДАЛИТЬ ИЗ ИЗБРАННОГО";
                    break;
                case TypeEpisodeButtonEnum.Share:
                    Title = "ПОДЕЛИТЬСЯ";
                    break;
                default:
                    break;
            }
        }


        #endregion 
    }
}
