using System;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;

namespace TagFlo
{
    /// <summary>
    /// The metadata of one photo frame. Camera values are given in the whole units the database
    /// keeps: exposure time in microseconds, exposure compensation in tenths of a stop, the
    /// f-number times ten, focal length in millimetres and resolution in dots per inch. An absent
    /// value is null.
    /// </summary>
    public class ExifMetadata
    {
        public ExifMetadata(BitmapFrame frame)
        {
            BitmapMetadata m = frame.Metadata as BitmapMetadata;
            if (m == null)
            {
                return;
            }

            Title = m.Title;
            Subject = m.Subject;
            Comment = m.Comment;
            Rating = m.Rating;
            DateTaken = m.DateTaken;
            CameraManufacturer = m.CameraManufacturer;
            CameraModel = m.CameraModel;
            if (m.Keywords != null && m.Keywords.Count > 0)
            {
                TagList = m.Keywords;
            }

            HorizontalResolution = Whole(Query(m, "/app1/ifd/{ushort=282}"), 1);
            VerticalResolution = Whole(Query(m, "/app1/ifd/{ushort=283}"), 1);
            ExposureTime = Whole(Query(m, "/app1/ifd/exif/{ushort=33434}"), 1000000);
            ExposureCompensation = Whole(Query(m, "/app1/ifd/exif/{ushort=37380}"), 10);
            LensAperture = Whole(Query(m, "/app1/ifd/exif/{ushort=33437}"), 10);
            FocalLength = Whole(Query(m, "/app1/ifd/exif/{ushort=37386}"), 1);
            IsoSpeed = Whole(Query(m, "/app1/ifd/exif/{ushort=34855}"), 1);
            FlashMode = Whole(Query(m, "/app1/ifd/exif/{ushort=37385}"), 1);
            ExposureMode = Whole(Query(m, "/app1/ifd/exif/{ushort=34850}"), 1);
            WhiteBalanceMode = Whole(Query(m, "/app1/ifd/exif/{ushort=41987}"), 1);
        }

        /// <summary>
        /// Reads one metadata value as a number. EXIF rationals arrive packed in 64 bits, the
        /// numerator in the low half and the denominator in the high half; a list gives its first
        /// value. An absent or unreadable value gives null.
        /// </summary>
        private static double? Query(BitmapMetadata m, string query)
        {
            try
            {
                object value = m.GetQuery(query);
                Array list = value as Array;
                if (list != null)
                {
                    value = list.Length > 0 ? list.GetValue(0) : null;
                }
                if (value is ulong)
                {
                    ulong rational = (ulong)value;
                    uint denominator = (uint)(rational >> 32);
                    return denominator == 0 ? (double?)null : (uint)rational / (double)denominator;
                }
                if (value is long)
                {
                    long rational = (long)value;
                    int denominator = (int)(rational >> 32);
                    return denominator == 0 ? (double?)null : (int)rational / (double)denominator;
                }
                if (value != null)
                {
                    return System.Convert.ToDouble(value);
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        private static int? Whole(double? value, int scale)
        {
            if (value.HasValue)
            {
                return (int)Math.Round(value.Value * scale);
            }
            return null;
        }

        public string Title { get; private set; }
        public string Subject { get; private set; }
        public string Comment { get; private set; }
        public int Rating { get; private set; }
        public string DateTaken { get; private set; }
        public string CameraManufacturer { get; private set; }
        public string CameraModel { get; private set; }
        /// <summary>
        /// The keywords, or null when there are none.
        /// </summary>
        public ReadOnlyCollection<string> TagList { get; private set; }

        public int? HorizontalResolution { get; private set; }
        public int? VerticalResolution { get; private set; }
        public int? ExposureTime { get; private set; }
        public int? ExposureCompensation { get; private set; }
        public int? LensAperture { get; private set; }
        public int? FocalLength { get; private set; }
        public int? IsoSpeed { get; private set; }
        public int? FlashMode { get; private set; }
        public int? ExposureMode { get; private set; }
        public int? WhiteBalanceMode { get; private set; }
    }
}
