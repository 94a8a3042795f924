/*
 * Base for controls that draw into an offscreen bitmap sized to the control and show that bitmap
 * on each render. A derived class overrides on_draw_graphics. on_draw_bitmap clears the bitmap,
 * runs that override into a DrawingVisual and renders the visual into the bitmap, and
 * InvalidateVisual then lets OnRender paint it. redraw_update does this at once unless redraw_lock
 * has been called, in which case it only records a pending update for redraw_unlock. The bitmap
 * and the pixel range are rebuilt when the render size changes.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using renralio.draw;
using renralio.math;

namespace renralio.controls
{
    public abstract class c_image_draw_view : Control
    {
        public const string cv_property_background              = "Background";
        public const string cv_property_data_context            = "DataContext";

        /// <summary>
        /// While true, redraw_update defers its work, and _update records that a redraw was
        /// requested in the meantime.
        /// </summary>
        bool    _redraw_lock    = false;
        bool    _update         = false;

        /// <summary>
        /// Offscreen target at 96 DPI, giving one bitmap pixel per device-independent unit; it is
        /// null while the control has no area.
        /// </summary>
        RenderTargetBitmap  _bitmap     = null;
        /// <summary>
        /// Pixel rectangle whose max corner holds the control size; on_draw_graphics receives it as
        /// range.
        /// </summary>
        s_range_2d          _range      = default(s_range_2d);

        public c_image_draw_view()
        {
            this.SnapsToDevicePixels = true;
        }

        static c_image_draw_view()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(c_image_draw_view),
               new FrameworkPropertyMetadata(typeof(c_image_draw_view)));
        }
        
        public BitmapSource image
        {
            get { return _bitmap; }
        }

        /// <summary>
        /// Pair with redraw_unlock to collapse several changes into a single redraw.
        /// </summary>
        public void redraw_lock()
        {
            _redraw_lock = true;
        }

        public void redraw_unlock()
        {
            _redraw_lock = false;
            redraw_if_need();
        }

        public void redraw_update()
        {
            if (_redraw_lock)
            {
                _update = true;
            }
            else
            {
                this.on_draw_bitmap(_bitmap);
                this.InvalidateVisual();
                _update = false;
            }
        }

        /// <summary>
        /// Ignores the lock and redraws at once.
        /// </summary>
        public void redraw_now()
        {
            this.on_draw_bitmap(_bitmap);
            this.InvalidateVisual();
        }

        public void redraw_if_need()
        {
            if( _update && !_redraw_lock )
            {
                this.on_draw_bitmap(_bitmap);
                this.InvalidateVisual();
            }
        }

        /// <summary>
        /// Paints the cached bitmap into the pixel rectangle, or only the background when there is
        /// no bitmap.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (_bitmap != null)
                drawingContext.DrawImage(_bitmap, (Rect)_range);
            else
                drawingContext.DrawRectangle(this.Background, null, (Rect)_range);
        }

        /// <summary>
        /// Converts the element's desired size to device pixels with its presentation source's
        /// transform, or with a temporary HwndSource's transform when the element is not connected.
        /// An element with no desired size is first measured with unlimited space.
        /// </summary>
        protected Size GetElementPixelSize(UIElement element)
        {
            Matrix _transform;
            PresentationSource _source = PresentationSource.FromVisual(element);

            if (_source != null)
                _transform = _source.CompositionTarget.TransformToDevice;
            else
            {
                using (var _src = new HwndSource(new HwndSourceParameters()))
                    _transform = _src.CompositionTarget.TransformToDevice;
            }

            if (element.DesiredSize == new Size())
                element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

            return (Size)_transform.Transform((Vector)element.DesiredSize);
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            Size _pixelsize = GetElementPixelSize(this); 
            double _width   = sizeInfo.NewSize.Width;
            double _height  = sizeInfo.NewSize.Height;
            if (_width > 0 && _height > 0)
            {
                // The nested assignments store the new size in _range._max while passing the
                // truncated width and height to the bitmap; for example, 200.6 by 100 gives a 200
                // by 100 bitmap.
                if ( _bitmap == null || _bitmap.Width != _width || _bitmap.Height != _height)
                    _bitmap = new RenderTargetBitmap((int)(_range._max._x = sizeInfo.NewSize.Width), (int)(_range._max._y = sizeInfo.NewSize.Height), 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
            }
            else
            {
                // A zero dimension drops the bitmap, so on_draw_bitmap draws nothing until the
                // size grows again.
                _bitmap = null;
                _range  = s_range_2d.cv_empty;
            }

            this.redraw_update();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Properties are matched by name. A Background change redraws, and a DataContext
            // change is passed to on_update_data_context with its new and old values.
            if (e.Property.Name == cv_property_background)
                redraw_update();

            if (e.Property.Name == cv_property_data_context)
                on_update_data_context(e.NewValue, e.OldValue);

            base.OnPropertyChanged(e);
        }

        protected void on_draw_bitmap(RenderTargetBitmap bitmap)
        {
            // Any exception thrown while drawing is caught and discarded, leaving the bitmap
            // cleared or partly drawn.
            if (_bitmap != null)
            {
                try
                {
                    _bitmap.Clear();
                    DrawingVisual drawingVisual = new DrawingVisual();
                    
                    using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                    {
                        on_draw_graphics(drawingContext, _range);
                        drawingContext.Close();
                    }
                    bitmap.Render(drawingVisual);
                }
                catch { }
            }
        }

        /// <summary>
        /// Hook that derived classes fill with their drawing; range is the pixel rectangle.
        /// </summary>
        protected virtual void on_draw_graphics(DrawingContext dc, s_range_2d range)
        {
        }

        /// <summary>
        /// Hook called with the new and previous DataContext values.
        /// </summary>
        protected virtual void on_update_data_context(object value, object last)
        {
        }

    }
}
