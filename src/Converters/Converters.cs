using System;
using System.Globalization;
using Xamarin.Forms;

namespace S9MobileViewApp.Converters
{
    /// <summary>
    /// True when the value equals the parameter (compared as text, so 0 equals "0").
    /// </summary>
    public class ConverterSeIgual : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(value?.ToString(), parameter?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// True when the value differs from the parameter; with no parameter, when there is a value.
    /// </summary>
    public class ConverterSeDiferente : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !Equals(value?.ToString(), parameter?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class ConverterInverteBooleano : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool && (bool)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value, targetType, parameter, culture);
        }
    }

    /// <summary>
    /// ValorTrue when the value's text equals the parameter's, else ValorFalse.
    /// </summary>
    public class ConverterComparaValor : IValueConverter
    {
        public object ValorTrue { get; set; }

        public object ValorFalse { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(value?.ToString(), parameter?.ToString()) ? ValorTrue : ValorFalse;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// The date plus the number of days in the parameter.
    /// </summary>
    public class ConverterAdicionaDiasData : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DateTime))
                return value;
            return ((DateTime)value).AddDays(System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Green for zero or more, red for less than zero.
    /// </summary>
    public class ConverterCorPositivaNegativa : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDecimal(value ?? 0, CultureInfo.InvariantCulture) < 0 ? Color.FromHex("#F44336") : Color.FromHex("#8BC34A");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
