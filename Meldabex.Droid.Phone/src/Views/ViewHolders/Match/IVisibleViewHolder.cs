/*
 * Declares a single parameterless Update method that implementing view holders must provide.
 */
namespace Meldabex.Droid.Phone.Views.ViewHolders.Match;

public interface IVisibleViewHolder
{
    void Update();
}
