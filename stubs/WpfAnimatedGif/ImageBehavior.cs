/*
 * Stand-in for WpfAnimatedGif (the outside library is not served by NuGet): SetAnimatedSource,
 * the one member that 004's CustomizedErrorMsgBox calls. The GIF's frames are decoded with WPF's
 * GifBitmapDecoder, composed onto the logical screen, and played on Image.Source with each
 * frame's delay, repeated as the file's loop count says (forever when it says 0 or nothing).
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace WpfAnimatedGif
{
    public static class ImageBehavior
    {
        private static readonly Dictionary<ImageSource, AnimationCacheEntry> Cache = new Dictionary<ImageSource, AnimationCacheEntry>();

        public static readonly DependencyProperty AnimatedSourceProperty = DependencyProperty.RegisterAttached("AnimatedSource", typeof(ImageSource), typeof(ImageBehavior), new PropertyMetadata(null, OnAnimatedSourceChanged));

        public static ImageSource GetAnimatedSource(Image Image) => (ImageSource)Image.GetValue(AnimatedSourceProperty);

        public static void SetAnimatedSource(Image Image, ImageSource Value) => Image.SetValue(AnimatedSourceProperty, Value);

        private static void OnAnimatedSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Image Image = (Image)d;
            Image.BeginAnimation(Image.SourceProperty, null);
            Image.Source = e.NewValue as ImageSource;

            AnimationCacheEntry Entry = e.NewValue is BitmapSource Source ? GetEntry(Source) : null;
            if (Entry == null || Entry.KeyFrames.Count < 2)
                return;

            ObjectAnimationUsingKeyFrames Animation = new ObjectAnimationUsingKeyFrames
            {
                KeyFrames = Entry.KeyFrames,
                Duration = Entry.Duration,
                RepeatBehavior = Entry.RepeatCountFromMetadata == 0 ? RepeatBehavior.Forever : new RepeatBehavior(Entry.RepeatCountFromMetadata)
            };
            Image.BeginAnimation(Image.SourceProperty, Animation);
        }

        private static AnimationCacheEntry GetEntry(BitmapSource Source)
        {
            if (Cache.TryGetValue(Source, out AnimationCacheEntry Cached))
                return Cached;

            GifBitmapDecoder Decoder = Decode(Source);
            if (Decoder == null)
                return null;

            int Width = Decoder.Frames[0].PixelWidth, Height = Decoder.Frames[0].PixelHeight;
            if (Decoder.Metadata is BitmapMetadata Screen)
            {
                Width = Math.Max(Width, Convert.ToInt32(Screen.GetQuery("/logscrdesc/Width") ?? Width));
                Height = Math.Max(Height, Convert.ToInt32(Screen.GetQuery("/logscrdesc/Height") ?? Height));
            }

            ObjectKeyFrameCollection Frames = new ObjectKeyFrameCollection();
            TimeSpan Time = TimeSpan.Zero;
            BitmapSource Previous = null;
            foreach (BitmapFrame Frame in Decoder.Frames)
            {
                BitmapMetadata Data = (BitmapMetadata)Frame.Metadata;
                int Left = Convert.ToInt32(Data?.GetQuery("/imgdesc/Left") ?? 0);
                int Top = Convert.ToInt32(Data?.GetQuery("/imgdesc/Top") ?? 0);
                int Delay = Convert.ToInt32(Data?.GetQuery("/grctlext/Delay") ?? 10);

                // Each frame is drawn over the previous picture, since a GIF frame may cover only
                // part of the screen.
                DrawingVisual Visual = new DrawingVisual();
                using (DrawingContext Context = Visual.RenderOpen())
                {
                    if (Previous != null)
                        Context.DrawImage(Previous, new Rect(0, 0, Width, Height));
                    Context.DrawImage(Frame, new Rect(Left, Top, Frame.PixelWidth, Frame.PixelHeight));
                }
                RenderTargetBitmap Picture = new RenderTargetBitmap(Width, Height, 96, 96, PixelFormats.Pbgra32);
                Picture.Render(Visual);
                Picture.Freeze();

                Frames.Add(new DiscreteObjectKeyFrame(Picture, KeyTime.FromTimeSpan(Time)));
                Time += TimeSpan.FromMilliseconds(Math.Max(Delay, 2) * 10);
                Previous = Picture;
            }

            int Repeat = 0;
            if (Decoder.Metadata is BitmapMetadata Application && Application.ContainsQuery("/appext/Data"))
            {
                byte[] Loop = Application.GetQuery("/appext/Data") as byte[];
                if (Loop != null && Loop.Length >= 4)
                    Repeat = Loop[2] | (Loop[3] << 8);
            }

            AnimationCacheEntry Entry = new AnimationCacheEntry(Frames, new Duration(Time), Repeat);
            Cache[Source] = Entry;
            return Entry;
        }

        /// <summary>
        /// The GIF behind a BitmapImage, from its stream or its URI; null for anything else.
        /// </summary>
        private static GifBitmapDecoder Decode(BitmapSource Source)
        {
            try
            {
                if (Source is BitmapImage Bitmap)
                {
                    if (Bitmap.StreamSource != null)
                    {
                        Bitmap.StreamSource.Position = 0;
                        return new GifBitmapDecoder(Bitmap.StreamSource, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                    }
                    if (Bitmap.UriSource != null)
                        return new GifBitmapDecoder(Bitmap.BaseUri != null ? new Uri(Bitmap.BaseUri, Bitmap.UriSource) : Bitmap.UriSource, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                }
            }
            catch (NotSupportedException)
            {
                // Not a GIF: the image is shown still.
            }
            return null;
        }
    }
}
