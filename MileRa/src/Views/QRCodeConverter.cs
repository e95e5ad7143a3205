using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using QRCoder;

namespace MileRa.Views
{
    /// <summary>
    /// QRコードの文字列 (QRLinkViewModel.MainQRcode) を QR コードの画像にする。
    /// 空の文字列と、表示しないことを表す "QR_NOT_DISPLAYED" では null を返す (何も描かない)。
    /// </summary>
    public class QRCodeConverter : IValueConverter
    {
        /// <summary>
        /// QRLinkViewModel の QR_NOT_DISPLAYED と同じ値。
        /// </summary>
        public const string NOT_DISPLAYED = "QR_NOT_DISPLAYED";

        /// <summary>
        /// 1 モジュールあたりの画素数。
        /// </summary>
        private const int PIXELS_PER_MODULE = 8;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = value as string;
            if (string.IsNullOrEmpty(text) || text == NOT_DISPLAYED)
            {
                return null;
            }

            byte[] png;
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(text, QRCodeGenerator.ECCLevel.M))
            {
                png = new PngByteQRCode(data).GetGraphic(PIXELS_PER_MODULE);
            }

            BitmapImage image = new BitmapImage();
            using (MemoryStream stream = new MemoryStream(png))
            {
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
            }
            image.Freeze();
            return image;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
