using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using MvvmCross.Base;

namespace Meldabex.Droid.Phone.Base
{
    /// <summary>
    /// A view drawn from one view model: DataContext (set by a binding) is the view model, and
    /// each new one redraws the view. Initialize runs once, from every constructor.
    /// </summary>
    public abstract class BaseView<TViewModel> : View, IMvxDataConsumer where TViewModel : class
    {
        private object _dataContext;

        protected BaseView(Context context) : base(context)
        {
            Initialize();
        }

        protected BaseView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        protected BaseView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize();
        }

        protected BaseView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize();
        }

        protected BaseView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initialize();
        }

        public object DataContext
        {
            get => _dataContext;
            set
            {
                _dataContext = value;
                Invalidate();
            }
        }

        /// <summary>The data context as the view model, or null when it is something else.</summary>
        public TViewModel ViewModel => _dataContext as TViewModel;

        protected virtual void Initialize()
        {
        }
    }
}
