/*
 * Runs a command or an action with the view holder's DataContext as its argument. It quietly does
 * nothing when the command or action is null or the DataContext is null.
 */
using MvvmCross.DroidX.RecyclerView;
using System;
using System.Windows.Input;

namespace Meldabex.Droid.Phone.Extensions
{
    public static class MvxRecyclerViewHolderExtensions
    {
        public static void ExecuteCommandOnItem(this MvxRecyclerViewHolder viewHolder, ICommand command)
        {
            if (command == null)
            {
                return;
            }

            var dataContext = viewHolder.DataContext;

            if (dataContext == null)
            {
                return;
            }

            // The command's CanExecute is consulted with the same item, and a false result skips
            // execution without any notice.
            if (!command.CanExecute(dataContext))
            {
                return;
            }

            command.Execute(dataContext);
        }

        public static void ExecuteCommandOnItem(this MvxRecyclerViewHolder viewHolder, Action<object> action)
        {
            if (action == null)
            {
                return;
            }

            var dataContext = viewHolder.DataContext;

            if (dataContext == null)
            {
                return;
            }

            action(dataContext);
        }
    }
}
