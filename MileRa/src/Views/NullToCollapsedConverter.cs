using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace MileRa.Views
{
    /// <summary>
    /// 一覧の枠 (list[3] など) に項目がなければ Collapsed、あれば Visible を返す。
    /// 項目数より後ろの枠を隠すのに使う。枠が一覧の外で Binding が値を得られないときは、
    /// Binding 側の FallbackValue=Collapsed で隠す。
    /// </summary>
    public class NullToCollapsedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value == null || value == DependencyProperty.UnsetValue) ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
