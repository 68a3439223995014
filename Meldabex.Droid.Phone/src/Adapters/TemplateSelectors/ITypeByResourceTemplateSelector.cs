/*
 * Adds a lookup of the view holder Type by layout resource id.
 */
using System;
using MvvmCross.Exceptions;

namespace Meldabex.Droid.Phone.Adapters.TemplateSelectors {
    public interface ITypeByResourceTemplateSelector : ITemplateSelector {
        Type GetItemViewHolderTypeByResource(int viewResource);
    }
}
