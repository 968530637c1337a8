using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;

namespace FenbeFen
{
    /// <summary>
    /// A borderless window filling one secondary screen (marquee, flyer or instruction), showing
    /// the selected entry's art in SecondaryWindowRectangle.
    /// </summary>
    public partial class SecondaryWindow : Window
    {
        /// <summary>
        /// Drives animateSecondaryDisplay during the shutdown sequence; the main window attaches
        /// the handler and starts it.
        /// </summary>
        public DispatcherTimer damndAnimationTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(50) };

        private readonly System.Drawing.Rectangle screenBounds;
        private int shakeFrame = 0;

        // Offsets in pixels of the shake, one per tick, so the art jolts around its place.
        private static readonly double[] shakeX = { 6, -6, 4, -4 };
        private static readonly double[] shakeY = { -4, 4, 6, -6 };

        public SecondaryWindow(System.Windows.Forms.Screen screen)
        {
            InitializeComponent();

            screenBounds = screen.Bounds;
            // Screen bounds are in device pixels; these are right at 96 dpi, and SourceInitialized
            // corrects them for any other dpi before the window is shown.
            Left = screenBounds.Left;
            Top = screenBounds.Top;
            Width = screenBounds.Width;
            Height = screenBounds.Height;
            SourceInitialized += fitToScreen;
        }

        private void fitToScreen(object sender, EventArgs e)
        {
            Matrix toDip = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice;
            Point topLeft = toDip.Transform(new Point(screenBounds.Left, screenBounds.Top));
            Point size = toDip.Transform(new Point(screenBounds.Width, screenBounds.Height));
            Left = topLeft.X;
            Top = topLeft.Y;
            Width = size.X;
            Height = size.Y;
        }

        /// <summary>
        /// The shutdown sequence's animation: each tick shakes the art to the next offset and
        /// flickers it.
        /// </summary>
        public void animateSecondaryDisplay(object sender, EventArgs e)
        {
            shakeFrame = (shakeFrame + 1) % shakeX.Length;
            ShakeTransform.X = shakeX[shakeFrame];
            ShakeTransform.Y = shakeY[shakeFrame];
            SecondaryWindowRectangle.Opacity = (shakeFrame % 2 == 0) ? 1.0 : 0.6;
        }

        /// <summary>
        /// Ends the animation (the shutdown sequence was interrupted): stops the timer, detaches
        /// the handler, and puts the art back in place.
        /// </summary>
        public void stopSecondaryDisplayAnimation()
        {
            damndAnimationTimer.Stop();
            damndAnimationTimer.Tick -= animateSecondaryDisplay;
            shakeFrame = 0;
            ShakeTransform.X = 0;
            ShakeTransform.Y = 0;
            SecondaryWindowRectangle.Opacity = 1.0;
        }
    }
}
