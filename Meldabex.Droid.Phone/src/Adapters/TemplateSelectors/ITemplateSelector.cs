/*
 * Template selector that also maps a template id to the view holder Type.
 */
using System;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MvvmCross.Exceptions;

namespace Meldabex.Droid.Phone.Adapters.TemplateSelectors {
    public interface ITemplateSelector : IMvxTemplateSelector  {
        Type GetItemViewHolderType(int templateId);
    }
}
