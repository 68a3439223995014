/*
 * Bindable list or tab item filled from JSON, with an ID, a display text, a title and a selection
 * flag that raises change notifications when it changes.
 */
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace Meldabex.API.Models
{
        public class Category : MvxViewModel
        {
            private bool _isSelected;
    
            public string ID { get; set; }
            
            /// <summary>
            /// The JSON field Name fills Tab.
            /// </summary>
            [JsonProperty("Name")]
            public string Tab { get; set; }
            
            public string Title { get; set; }
    
            /// <summary>
            /// Эта категория выбрана для отображения
            /// </summary>
            public bool IsSelected
            {
                get => _isSelected;
                set => SetProperty(ref _isSelected, value, nameof(IsSelected));
            }
    
            public override string ToString()
            {
                // A null Tab is shown as empty text rather than null.
                return Tab ?? string.Empty;
            }
        }
}
