using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BigBlue
{
    /// <summary>
    /// Loads the art built into the program (the Images folder, as Resource items) and cuts
    /// brushes from it.
    ///
    /// The art is drawn for 1920x1080. The multiplier is the whole number by which the art is
    /// shown larger: an image is decoded at multiplier times its pixel size, so it is scaled once
    /// when loaded rather than stretched on every frame. Viewboxes are given in the pixels of the
    /// art as drawn, and are scaled here to match the decoded sheet.
    /// </summary>
    public static class ImageLoading
    {
        private const string imageFolder = "pack://application:,,,/Images/";

        /// <summary>
        /// Reads Images/fileName, fully decoded during the call (so no stream is held) and frozen,
        /// so it can be shared by any number of brushes.
        /// </summary>
        public static BitmapImage loadImage(string fileName, int multiplier)
        {
            Uri uri = new Uri(imageFolder + fileName);

            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.UriSource = uri;
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
            if (multiplier > 1)
            {
                // Setting only the width keeps the proportions.
                image.DecodePixelWidth = pixelWidth(uri) * multiplier;
            }
            image.EndInit();
            image.Freeze();
            return image;
        }

        /// <summary>
        /// A frozen brush showing the part of the sheet inside viewbox, which is given in the
        /// sheet's pixels as drawn when viewboxUnits is Absolute.
        /// </summary>
        public static ImageBrush loadAnimationFrame(BitmapImage sheet, Rect viewbox, BrushMappingMode viewboxUnits,
                                                    TileMode tileMode, AlignmentX alignmentX, AlignmentY alignmentY,
                                                    int multiplier)
        {
            ImageBrush brush = new ImageBrush(sheet);
            brush.Viewbox = scaleViewbox(sheet, viewbox, viewboxUnits, multiplier);
            brush.ViewboxUnits = viewboxUnits;
            brush.TileMode = tileMode;
            brush.AlignmentX = alignmentX;
            brush.AlignmentY = alignmentY;
            brush.Freeze();
            return brush;
        }

        /// <summary>
        /// A frozen brush that repeats the whole image in tiles of the size of viewport. The
        /// viewport is in the filled element's space, already at screen size, so the multiplier
        /// does not change it; only the image was decoded larger.
        /// </summary>
        public static ImageBrush loadTiledAnimationFrame(BitmapImage image, Rect viewport, BrushMappingMode viewportUnits,
                                                         TileMode tileMode, int multiplier)
        {
            ImageBrush brush = new ImageBrush(image);
            brush.Viewport = viewport;
            brush.ViewportUnits = viewportUnits;
            brush.TileMode = tileMode;
            brush.Freeze();
            return brush;
        }

        /// <summary>
        /// Loads Images/fileName into a brush. An empty or zero-size viewbox or viewport leaves the
        /// brush's default (the whole image, filling the whole element) and its units unused.
        /// </summary>
        public static ImageBrush loadImageBrush(string fileName, TileMode tileMode, AlignmentX alignmentX,
                                                AlignmentY alignmentY, Rect viewbox, BrushMappingMode viewboxUnits,
                                                Rect viewport, BrushMappingMode viewportUnits, bool freeze,
                                                int multiplier)
        {
            BitmapImage image = loadImage(fileName, multiplier);

            ImageBrush brush = new ImageBrush(image);
            brush.TileMode = tileMode;
            brush.AlignmentX = alignmentX;
            brush.AlignmentY = alignmentY;
            if (!isUnset(viewbox))
            {
                brush.Viewbox = scaleViewbox(image, viewbox, viewboxUnits, multiplier);
                brush.ViewboxUnits = viewboxUnits;
            }
            if (!isUnset(viewport))
            {
                brush.Viewport = viewport;
                brush.ViewportUnits = viewportUnits;
            }
            if (freeze)
            {
                brush.Freeze();
            }
            return brush;
        }

        private static bool isUnset(Rect rect)
        {
            return rect.IsEmpty || (rect.Width == 0 && rect.Height == 0);
        }

        /// <summary>
        /// Turns a viewbox in the pixels of the art as drawn into the units of the decoded sheet
        /// (device-independent units, which follow the decode size and the file's dpi). The sheet
        /// must have been loaded with the same multiplier. A relative viewbox is a fraction of the
        /// sheet and stays as it is.
        /// </summary>
        private static Rect scaleViewbox(BitmapSource sheet, Rect viewbox, BrushMappingMode viewboxUnits, int multiplier)
        {
            if (viewboxUnits != BrushMappingMode.Absolute || viewbox.IsEmpty)
            {
                return viewbox;
            }
            // The sheet holds multiplier decoded pixels for every pixel of the art as drawn.
            double scale = Math.Max(multiplier, 1);
            double scaleX = sheet.Width * scale / sheet.PixelWidth;
            double scaleY = sheet.Height * scale / sheet.PixelHeight;
            return new Rect(viewbox.X * scaleX, viewbox.Y * scaleY, viewbox.Width * scaleX, viewbox.Height * scaleY);
        }

        /// <summary>The width in pixels of a built-in image, read from its header only.</summary>
        private static int pixelWidth(Uri uri)
        {
            using (Stream stream = Application.GetResourceStream(uri).Stream)
            {
                BitmapDecoder decoder = BitmapDecoder.Create(stream,
                    BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.DelayCreation,
                    BitmapCacheOption.None);
                return decoder.Frames[0].PixelWidth;
            }
        }
    }
}
