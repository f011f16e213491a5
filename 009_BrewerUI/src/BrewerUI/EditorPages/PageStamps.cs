/*
 * Holds a text stamp's settings and renders a small preview of it, plus a view model that exposes
 * those settings to the stamp editor as radio-button and checkbox flags. Changes to Text, Opacity,
 * Position, Orientation or the font reach DrawThumbnail. DrawThumbnail lays the text out on an
 * off-screen 262.5 by 390 canvas split into a 3×3 grid, rotates it, renders it into Image and
 * raises PropertyChanged with STAMP_PREVIEW. StampEditorViewModel listens to that event and
 * refreshes every binding, so the editor's flags follow the stamp. BeginUpdate and EndUpdate
 * bracket batches of changes so only one render happens.
 */
using BrewerUI.Localization;
using BrewerUI.Utils;
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;

namespace BrewerUI.EditorPages
{
    /// <summary>
    /// Mutable stamp settings with a cached preview bitmap. The backing fields let setters compare
    /// old and new values, so an unchanged assignment renders nothing.
    /// </summary>
    public class Stamp : System.ComponentModel.INotifyPropertyChanged, ISpecialObject
    {
        private string TextInternal;
        private int OpacityInternal;

        private StampPosition PositionInternal;

        private StampOrientation OrientationInternal;
        /// <summary>
        /// While true, DrawThumbnail returns at once. BeginUpdate sets it and EndUpdate clears it
        /// with no nesting count, so one EndUpdate unlocks however many BeginUpdate calls came
        /// before.
        /// </summary>
        private bool LockDrawing;

        /// <summary>
        /// Defaults are applied between BeginUpdate and EndUpdate, so the rendering setters produce
        /// a single preview at the end instead of one each. A new stamp is centered, half opaque,
        /// red 48-point Arial and on top.
        /// </summary>
        public Stamp()
        {
            BeginUpdate();
            ID = Guid.NewGuid().ToString();
            Text = LocalizationManager.Instance.GetLocalizedString(LANG_KEY.StampText);
            Position = StampPosition.MiddleCenter;
            Opacity = 50;
            Orientation = StampOrientation.Right;
            Font = new FontModel()
            {
                Family = new System.Drawing.FontFamily("Arial"),
                Size = 48F,
                Color = System.Windows.Media.Colors.Red,
                Style = FontStyle.None
            };
            // Edits to this FontModel reach PropertyChangedHandler, which raises STAMP and
            // redraws.
            Font.PropertyChanged += PropertyChangedHandler;
            ZLevel = StampZLevel.Top;
            EndUpdate();
        }

        /// <summary>
        /// The constructor sets this to a new GUID string; the public setter allows replacing it.
        /// </summary>
        public string ID { get; set; }

        public string Text
        {
            get
            {
                return TextInternal;
            }
            set
            {
                // Setters redraw only when the value differs and raise no property name of their
                // own. Observers learn of the change through the STAMP_PREVIEW notification that
                // DrawThumbnail sends, which is skipped while drawing is locked.
                if (TextInternal != value)
                {
                    TextInternal = value;
                    DrawThumbnail();
                }
            }
        }
        /// <summary>
        /// Percent opacity. DrawThumbnail divides it by 100, so 50 draws the text at 0.5 opacity;
        /// this property does not clamp the value.
        /// </summary>
        public int Opacity
        {
            get { return OpacityInternal; }
            set
            {
                if (OpacityInternal != value)
                {
                    OpacityInternal = value;
                    DrawThumbnail();
                }
            }
        }
        /// <summary>
        /// Plain property: assigning a different FontModel neither redraws nor notifies.
        /// </summary>
        public FontModel Font { get; set; }
        public StampPosition Position
        {
            get
            {
                return PositionInternal;
            }
            set
            {
                if (PositionInternal != value)
                {
                    PositionInternal = value;
                    DrawThumbnail();
                }
            }
        }
        public StampOrientation Orientation
        {
            get { return OrientationInternal; }
            set
            {
                if (OrientationInternal != value)
                {
                    OrientationInternal = value;
                    DrawThumbnail();
                }
            }
        }
        /// <summary>
        /// ZLevel, Image and IsSpecial are plain properties that neither redraw nor notify, and
        /// ZLevel does not affect the preview.
        /// </summary>
        public StampZLevel ZLevel { get; set; }

        public BitmapSource Image { get; set; }

        public bool IsSpecial { get; set; }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Text shown in selection lists: the localized no-stamp option for the special entry,
        /// otherwise the stamp text, or the default stamp text when Text is null or empty.
        /// Whitespace-only text is returned as it is here, while the preview substitutes the
        /// default for it.
        /// </summary>
        public override string ToString()
        {
            if (this.IsSpecial)
            {
                return LocalizationManager.Instance.GetLocalizedString(LANG_KEY.SpecialsStampOptionNoStamp);
            }
            return string.IsNullOrEmpty(Text) ? LocalizationManager.Instance.GetLocalizedString(LANG_KEY.StampText) : Text;
        }

        /// <summary>
        /// Forwards any font change as a STAMP change and then redraws, and the redraw raises
        /// STAMP_PREVIEW, so listeners get two notifications for one font edit.
        /// </summary>
        private void PropertyChangedHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged(ProfileSettings.STAMP);
            DrawThumbnail();
        }

        /// <summary>
        /// Raises PropertyChanged with the given key. Callers pass settings constants such as STAMP
        /// rather than member names.
        /// </summary>
        protected void OnPropertyChanged(string Key = "")
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (PropertyChanged != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(Key));
            }
        }

        /// <summary>
        /// Suppresses rendering until EndUpdate. Wrap several setter calls in it so the preview is
        /// rendered once.
        /// </summary>
        public void BeginUpdate()
        {
            LockDrawing = true;
        }

        /// <summary>
        /// Unlocks and renders immediately, even if nothing changed in between.
        /// </summary>
        public void EndUpdate()
        {
            LockDrawing = false;
            DrawThumbnail();
        }

        /// <summary>
        /// Rebuilds Image from scratch on each unlocked call. It creates WPF elements and a
        /// RenderTargetBitmap, so it has to run on an STA thread, as WPF elements require.
        /// </summary>
        public void DrawThumbnail()
        {
            if (LockDrawing)
            {
                return;
            }
            System.Windows.Controls.Canvas canvaspreview = new Canvas
            {
                Width = 262.5,
                Height = 390,
                Background = System.Windows.Media.Brushes.White
            };
            // Each grid cell is a third of the canvas: 87.5 wide and 130 high.
            double width = canvaspreview.Width / 3.0;
            double height = canvaspreview.Height / 3.0;

            double Row = 0;
            double Column = 0;
            // Maps the nine positions onto row and column indexes 0 to 2. Any other value leaves
            // both at 0.
            switch (Position)
            {
                case StampPosition.TopLeft:
                    {
                        Row = 0;
                        Column = 0;
                        break;
                    }
                case StampPosition.TopCenter:
                    {
                        Row = 0;
                        Column = 1;
                        break;
                    }
                case StampPosition.TopRight:
                    {
                        Row = 0;
                        Column = 2;
                        break;
                    }
                case StampPosition.MiddleLeft:
                    {
                        Row = 1;
                        Column = 0;
                        break;
                    }
                case StampPosition.MiddleCenter:
                    {
                        Row = 1;
                        Column = 1;
                        break;
                    }
                case StampPosition.MiddleRight:
                    {
                        Row = 1;
                        Column = 2;
                        break;
                    }
                case StampPosition.BottomLeft:
                    {
                        Row = 2;
                        Column = 0;
                        break;
                    }
                case StampPosition.BottomCenter:
                    {
                        Row = 2;
                        Column = 1;
                        break;
                    }
                case StampPosition.BottomRight:
                    {
                        Row = 2;
                        Column = 2;
                        break;
                    }
                default:
                    break;
            }

            // Empty or whitespace text previews as the localized default. The font size is scaled
            // by canvas height over 550, so 48 points become about 34 (48 × 390 / 550 ≈ 34.04),
            // with a floor of 1.
            System.Windows.Controls.TextBlock textcontrol = new TextBlock
            {
                Text = string.IsNullOrWhiteSpace(Text) ? LocalizationManager.Instance.GetLocalizedString(LANG_KEY.StampText) : Text,
                TextWrapping = System.Windows.TextWrapping.Wrap,
                FontFamily = new System.Windows.Media.FontFamily(Font.Family.Name),
                FontSize = Math.Max(Font.Size * (canvaspreview.Height / 550), 1f),
                Opacity = Opacity / 100.0,
                Foreground = new System.Windows.Media.SolidColorBrush(Font.Color),
                Margin = new System.Windows.Thickness(0),
                Padding = new System.Windows.Thickness(0),
            };

            // Font.Style is a flag set: bold, italic and underline are tested separately and can
            // combine.
            if (FontStyleMethods.IsBold(Font.Style))
            {
                textcontrol.FontWeight = System.Windows.FontWeights.Bold;
            }
            if (FontStyleMethods.IsItalic(Font.Style))
            {
                textcontrol.FontStyle = System.Windows.FontStyles.Italic;
            }
            if (FontStyleMethods.IsUnderline(Font.Style))
            {
                textcontrol.TextDecorations = System.Windows.TextDecorations.Underline;
            }
    
            // With unlimited width the text only breaks at explicit line breaks. The arrange pass
            // completes layout, so DesiredSize is the box used for placement below.
            textcontrol.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
            textcontrol.Arrange(new System.Windows.Rect(textcontrol.DesiredSize));
            System.Windows.Size size = textcontrol.DesiredSize;

            // Each branch puts a pivot point of the text on its cell's center and rotates around
            // that pivot by the orientation's numeric value in degrees. Left cells pivot at the
            // text's start (H/2, H/2), center cells at its middle (W/2, H/2) and right cells near
            // its end (W − H/2, H/2). So in a left cell the text starts at the center, and in a
            // right cell it ends there.
            double topOffset = 0;
            double leftOffset = 0;
            switch (Position)
            {
                case StampPosition.TopLeft:
                case StampPosition.MiddleLeft:
                case StampPosition.BottomLeft:
                    {
                        // Left column (Column is 0): leftOffset + H/2 equals width/2 = 43.75, the
                        // cell's center.
                        leftOffset = width / 2.0 - size.Height / 2.0;
                        topOffset = Row * height + height / 2.0 - size.Height / 2.0;
                        textcontrol.RenderTransform = new System.Windows.Media.RotateTransform((int)Orientation, size.Height / 2.0, size.Height / 2.0);
                    }
                    break;
                case StampPosition.TopCenter:
                case StampPosition.MiddleCenter:
                case StampPosition.BottomCenter:
                    {
                        // Example for MiddleCenter with a measured 100×40 text: left = 87.5 +
                        // 43.75 − 50 = 81.25 and top = 130 + 65 − 20 = 175. The text's middle then
                        // sits at (131.25, 195), the canvas center.
                        leftOffset = Column * width + width / 2.0 - size.Width / 2.0;
                        topOffset = Row * height + height / 2.0 - size.Height / 2.0;
                        textcontrol.RenderTransform = new System.Windows.Media.RotateTransform((int)Orientation, size.Width / 2.0, size.Height / 2.0);
                    }
                    break;
                case StampPosition.TopRight:
                case StampPosition.MiddleRight:
                case StampPosition.BottomRight:
                    {
                        // Right column: leftOffset + (W − H/2) = Column·width + width/2. For
                        // MiddleRight with W=100 and H=40, left = 175 + 43.75 − 100 + 20 = 138.75.
                        leftOffset = Column * width + width / 2.0 - size.Width + size.Height / 2.0;
                        topOffset = Row * height + height / 2.0 - size.Height / 2.0;
                        textcontrol.RenderTransform = new System.Windows.Media.RotateTransform((int)Orientation, size.Width - size.Height / 2.0, size.Height / 2.0);
                    }
                    break;
                // An unlisted position draws the text unrotated at the canvas origin.
                default:
                    break;
            }

            canvaspreview.Children.Clear();
            System.Windows.Controls.Canvas.SetLeft(textcontrol, leftOffset);
            System.Windows.Controls.Canvas.SetTop(textcontrol, topOffset);
            canvaspreview.Children.Add(textcontrol);
            // The canvas is not in a visual tree, so it is measured and arranged by hand at its
            // own size; without that, the render would have no layout to draw.
            System.Windows.Size FinalSize = new System.Windows.Size(canvaspreview.Width, canvaspreview.Height);
            canvaspreview.Measure(FinalSize);
            canvaspreview.Arrange(new System.Windows.Rect(FinalSize));

            // At 96 DPI one device-independent unit is one pixel, so the bitmap is 262 by 390
            // pixels; the int cast drops the half pixel.
            System.Windows.Media.Imaging.RenderTargetBitmap bitmap = new System.Windows.Media.Imaging.RenderTargetBitmap(
                (int)canvaspreview.Width,
                (int)canvaspreview.Height,
                96, 96,
                System.Windows.Media.PixelFormats.Default
                );
            bitmap.Render(canvaspreview);

            // Image is replaced first, then STAMP_PREVIEW tells bindings and StampEditorViewModel
            // to refresh.
            this.Image = bitmap;
            OnPropertyChanged(ProfileSettings.STAMP_PREVIEW);
        }

    }

    /// <summary>
    /// Adapts a Stamp to the stamp editor dialog. Every Stamp notification refreshes all of this
    /// model's bindings, so each flag below is recomputed from the stamp rather than tracked
    /// separately.
    /// </summary>
    class StampEditorViewModel : ViewModelBase
    {
        public StampEditorViewModel(Stamp Stamp) : base()
        {
            this.Stamp = Stamp;
            Stamp.PropertyChanged += (sender, e) =>
            {
                NotifyAllPropertiesHaveChanged();
            };
        }

        public Stamp Stamp { get; set; }
        /// <summary>
        /// Inverse of Opacity: Opacity 50 reads as 50, and setting 30 stores Opacity 70.
        /// </summary>
        public int Transparency
        {
            get
            {
                return 100 - Stamp.Opacity;
            }
            set
            {
                Stamp.Opacity = 100 - value;
            }
        }

        /// <summary>
        /// Transparency as text, with the localized percent label appended.
        /// </summary>
        public string TransparencyStr
        {
            get
            {
                return Transparency.ToString() + LocalizationManager.Instance.GetLocalizedString("LabelPercent");
            }
            set
            {
                // The setter removes the percent label, parses the rest and clamps it to 0..100.
                // "150" gives 100 (Opacity 0) and "-5" gives 0; text that does not parse sets 0,
                // which means full opacity.
                if (int.TryParse(value.Replace(LocalizationManager.Instance.GetLocalizedString("LabelPercent"), ""), out int result))
                {
                    if (result > 100)
                    {
                        Transparency = 100;
                    }
                    else if (result < 0)
                    {
                        Transparency = 0;
                    }
                    else
                    {
                        Transparency = result;
                    }
                }
                else
                {
                    Transparency = 0;
                }
            }
        }


        /// <summary>
        /// The eight orientation flags act as a radio group. Each getter compares against one
        /// orientation, so at most one reads true at a time.
        /// </summary>
        public bool Orientation0
        {
            get
            {
                return Stamp.Orientation == StampOrientation.Right;
            }
            set
            {
                // Ignoring false lets the radio button that is being cleared leave the newly
                // chosen angle alone.
                if (value)
                {
                    Stamp.Orientation = StampOrientation.Right;
                }
            }
        }

        public bool Orientation45
        {
            get
            {
                return Stamp.Orientation == StampOrientation.BottomRight;
            }
            set
            {
                if (value)
                {
                    Stamp.Orientation = StampOrientation.BottomRight;
                }
            }
        }

        public bool Orientation90
        {
            get
            {
                return Stamp.Orientation == StampOrientation.Bottom;
            }
            set
            {
                if (value)
                {
                    Stamp.Orientation = StampOrientation.Bottom;
                }
            }
        }

        public bool Orientation135
        {
            get
            {
                return Stamp.Orientation == StampOrientation.BottomLeft;
            }
            set
            {
                if (value)
                {
                    Stamp.Orientation = StampOrientation.BottomLeft;
                }
            }
        }

        public bool Orientation180
        {
            get
            {
                return Stamp.Orientation == StampOrientation.Left;
            }
            set
            {
                if (value)
                {
                    Stamp.Orientation = StampOrientation.Left;
                }
            }
        }

        public bool Orientation225
        {
            get
            {
                return Stamp.Orientation == StampOrientation.TopLeft;
            }
            set
            {
                if (value)
                {
                    Stamp.Orientation = StampOrientation.TopLeft;
                }
            }
        }

        public bool Orientation270
        {
            get
            {
                return Stamp.Orientation == StampOrientation.Top;
            }
            set
            {
                if (value)
                {
                    Stamp.Orientation = StampOrientation.Top;
                }
            }
        }

        public bool Orientation315
        {
            get
            {
                return Stamp.Orientation == StampOrientation.TopRight;
            }
            set
            {
                if (value)
                {
                    Stamp.Orientation = StampOrientation.TopRight;
                }
            }
        }


        /// <summary>
        /// The nine position flags follow the same radio pattern, one per grid cell drawn by
        /// DrawThumbnail.
        /// </summary>
        public bool PositionTopLeft
        {
            get
            {
                return Stamp.Position == StampPosition.TopLeft;
            }
            set
            {
                if (value)
                {
                    Stamp.Position = StampPosition.TopLeft;
                }
            }
        }
        public bool PositionTopCenter
        {
            get
            {
                return Stamp.Position == StampPosition.TopCenter;
            }
            set
            {
                if (value)
                {
                    Stamp.Position = StampPosition.TopCenter;
                }
            }
        }
        public bool PositionTopRight
        {
            get
            {
                return Stamp.Position == StampPosition.TopRight;
            }
            set
            {
                if (value)
                {
                    Stamp.Position = StampPosition.TopRight;
                }
            }
        }
        public bool PositionMiddleLeft
        {
            get
            {
                return Stamp.Position == StampPosition.MiddleLeft;
            }
            set
            {
                if (value)
                {
                    Stamp.Position = StampPosition.MiddleLeft;
                }
            }
        }
        public bool PositionMiddleCenter
        {
            get
            {
                return Stamp.Position == StampPosition.MiddleCenter;
            }
            set
            {
                if (value)
                {
                    Stamp.Position = StampPosition.MiddleCenter;
                }
            }
        }
        public bool PositionMiddleRight
        {
            get
            {
                return Stamp.Position == StampPosition.MiddleRight;
            }
            set
            {
                if (value)
                {
                    Stamp.Position = StampPosition.MiddleRight;
                }
            }
        }
        public bool PositionBottomLeft
        {
            get
            {
                return Stamp.Position == StampPosition.BottomLeft;
            }
            set
            {
                if (value)
                {
                    Stamp.Position = StampPosition.BottomLeft;
                }
            }
        }
        public bool PositionBottomCenter
        {
            get
            {
                return Stamp.Position == StampPosition.BottomCenter;
            }
            set
            {
                if (value)
                {
                    Stamp.Position = StampPosition.BottomCenter;
                }
            }
        }
        public bool PositionBottomRight
        {
            get
            {
                return Stamp.Position == StampPosition.BottomRight;
            }
            set
            {
                if (value)
                {
                    Stamp.Position = StampPosition.BottomRight;
                }
            }
        }

        /// <summary>
        /// Sets or clears only the Bold bit and leaves the other style flags alone; for example
        /// Bold|Italic set to false becomes Italic.
        /// </summary>
        public bool IsBold
        {
            get
            {
                return FontStyleMethods.IsBold(Stamp.Font.Style);
            }
            set
            {
                Stamp.Font.Style = value ?
                    (Stamp.Font.Style | FontStyle.Bold) :
                    (Stamp.Font.Style & ~FontStyle.Bold);
            }
        }

        public bool IsItalic
        {
            get
            {
                return FontStyleMethods.IsItalic(Stamp.Font.Style);
            }
            set
            {
                Stamp.Font.Style = value ?
                    (Stamp.Font.Style | FontStyle.Italic) :
                    (Stamp.Font.Style & ~FontStyle.Italic);
            }
        }

        public bool IsUnderlined
        {
            get
            {
                return FontStyleMethods.IsUnderline(Stamp.Font.Style);
            }
            set
            {
                Stamp.Font.Style = value ?
                    (Stamp.Font.Style | FontStyle.Underline) :
                    (Stamp.Font.Style & ~FontStyle.Underline);
            }
        }

        /// <summary>
        /// Background and foreground form a radio pair over ZLevel. Setting ZLevel raises no Stamp
        /// event, so choosing one does not trigger the refresh of all bindings.
        /// </summary>
        public bool IsBackground
        {
            get
            {
                return Stamp.ZLevel == StampZLevel.Bottom;
            }
            set
            {
                if (value)
                {
                    Stamp.ZLevel = StampZLevel.Bottom;
                }
            }
        }

        public bool IsForeground
        {
            get
            {
                return Stamp.ZLevel == StampZLevel.Top;
            }
            set
            {
                if (value)
                {
                    Stamp.ZLevel = StampZLevel.Top;
                }
            }
        }

        public override string LocalizedTitle
        {
            get
            {
                return LocalizationManager.Instance.GetLocalizedString(LANG_KEY.DialogStampEditor);
            }
        }

    }

}
