namespace Meldabex.Droid.Phone.Base.Controls.SlidingTabs {
    /// <summary>
    /// Tab header views implement this so a selection change can restyle them.
    /// </summary>
    public interface IHeaderTabViewHolder {
        /// <summary>
        /// Использовать при переключении активности (через врапер)
        /// </summary>
        /// <param name="isSelected">Признак активности</param>
        void UpdateUI(bool isSelected);
    }
}
