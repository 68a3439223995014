/*
 * A lazily created singleton keeps one optional pending string result. SetException and
 * SetCanceled fail that result and then forget it. Login returns an already completed task.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using MvvmCross;
using MvvmCross.Platforms.Android;


namespace Meldabex.Droid.Phone.Services.Implementation
{
    public class VkService
    {
        TaskCompletionSource<string> vkTCS;

        static VkService instance;
        public static VkService Instance => instance ?? (instance = new VkService());

        protected Activity CurrentActivity => Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

        private VkService()
        {
        }

        public Task<string> Login()
        { 
            return Task.FromResult("");
        }

        public void SetException(Exception exception)
        {
            // This does nothing when no result is pending.
            vkTCS?.TrySetException(exception);
            vkTCS = null;
        }
        public void SetCanceled()
        {
            // Awaiters get an OperationCanceledException.
            SetException(new OperationCanceledException());
        }
    }
}
