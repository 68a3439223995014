// Stand-in for MvvmCross (not served here): written from this app's callers.
using System.Globalization;
using MvvmCross.Converters;
using MvvmCross.UI;

namespace MvvmCross.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    /// <summary>A converter that does not override a direction throws NotSupportedException for it.</summary>
    public abstract class MvxValueConverter : IMvxValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException($"{GetType().Name} does not convert");

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException($"{GetType().Name} does not convert back");
    }

    /// <summary>A value that is not a TFrom (or TTo going back) is passed on as default.</summary>
    public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => Convert(value is TFrom from ? from : default, targetType, parameter, culture);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => ConvertBack(value is TTo to ? to : default, targetType, parameter, culture);

        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException($"{GetType().Name} does not convert");

        protected virtual TFrom ConvertBack(TTo value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException($"{GetType().Name} does not convert back");
    }

    public abstract class MvxValueConverter<TFrom> : MvxValueConverter<TFrom, object>
    {
    }
}

namespace MvvmCross.UI
{
    public enum MvxVisibility
    {
        Visible,
        Collapsed
    }
}

namespace MvvmCross.Plugin.Visibility
{
    /// <summary>Converters from T to MvxVisibility; the platform binding applies the result to the view.</summary>
    public abstract class MvxBaseVisibilityValueConverter<T> : MvxValueConverter<T, MvxVisibility>
    {
        protected sealed override MvxVisibility Convert(T value, Type targetType, object parameter, CultureInfo culture)
            => Convert(value, parameter, culture);

        protected abstract MvxVisibility Convert(T value, object parameter, CultureInfo culture);
    }

    /// <summary>
    /// Visible for true, for a non-empty string, for a non-zero number and for any other non-null
    /// value; collapsed for false, null, empty text and zero.
    /// </summary>
    public class MvxVisibilityValueConverter : MvxBaseVisibilityValueConverter<object>
    {
        protected override MvxVisibility Convert(object value, object parameter, CultureInfo culture)
        {
            bool visible;
            switch (value)
            {
                case null:
                    visible = false;
                    break;
                case bool flag:
                    visible = flag;
                    break;
                case string text:
                    visible = text.Length > 0;
                    break;
                case IConvertible number when number is int || number is long || number is double || number is float || number is decimal || number is short || number is byte:
                    visible = System.Convert.ToDouble(number, CultureInfo.InvariantCulture) != 0;
                    break;
                default:
                    visible = true;
                    break;
            }

            return visible ? MvxVisibility.Visible : MvxVisibility.Collapsed;
        }
    }

    /// <summary>The opposite of MvxVisibilityValueConverter: collapsed where it gives visible.</summary>
    public class MvxInvertedVisibilityValueConverter : MvxVisibilityValueConverter
    {
        protected override MvxVisibility Convert(object value, object parameter, CultureInfo culture)
            => base.Convert(value, parameter, culture) == MvxVisibility.Visible ? MvxVisibility.Collapsed : MvxVisibility.Visible;
    }
}
