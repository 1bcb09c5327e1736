/*
 * Holds the value range, layout and child collections for one linear gauge scale, and converts
 * between values and positions on it; LinearScaleCollection creates and attaches scales to a gauge
 * control. Add passes the control to a scale through Initialize, which hands the control to the
 * scale's tick, needle and band collections and computes the scale factors. OnPaint recomputes
 * those factors on every paint, builds the drawing transform from Bounds and caches it with its
 * inverse, then has each needle rebuild its shape. GetPosition maps a value to a 0–1 fraction, and
 * GetValueFromPoint maps a control pixel back to a value.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using GALDALOR.Instruments.Common;
using BaseCollection = GALDALOR.Instruments.Common.BaseCollection;
using System.ComponentModel;

namespace GALDALOR.Instruments.LGauge
{
	/// <summary>
	/// Collection of LinearScale objects
	/// </summary>
	public class LinearScaleCollection : BaseCollection
	{
		/// <summary>
		/// _name and _rootChildName are passed to BaseCollection to label this collection and its
		/// members.
		/// </summary>
		internal LinearScaleCollection( IBaseControl basecontrol ) : base( basecontrol )
		{
			_name = "Scales";
			_rootChildName = "Scale";
		}

        [Description("Creates a new LinearScale instance and adds it to the LinearScaleCollection.")]
		public LinearScale Create()
		{
			LinearScale scale = new LinearScale();
			// Going through Add means the new scale gets the control and a redraw, exactly as an
			// added existing scale would.
			this.Add( scale );
			return scale;
		}

		public new LinearScale this[ object Index ]
		{ 
			get
			{
				// The lookup is done by BaseCollection's Find, and the result is cast to
				// LinearScale.
				return (LinearScale) ((IBaseCollection) this).Find( Index );
			}
		}

        [Description("Adds an existing LinearScale to the collection.")]
		public int Add( LinearScale scale )
		{
			((IBaseCollectionObject) scale).Initialize( _control, this );
			int v = _list.Add( scale );
			if( _control != null )
			{
				// Scales are added to the control's container when there is one, so the designer
				// tracks them alongside the control.
				if( ((Control) _control).Container != null )
					((Control) _control).Container.Add( scale );
				this.StaticUpdate();
			}
			return v;
		}

		protected override IBaseObject CreateObject()
		{
			return this.Create();
		}

		protected override int Add( object o )
		{
			// This override is the untyped entry point for BaseCollection and passes straight to
			// the typed Add, so both paths behave the same.
			return this.Add( (LinearScale) o );
		}

		protected override bool CanPaste( object pasteobject )
		{
			// Only LinearScale objects are accepted, so this collection cannot take pasted objects
			// of another kind.
			if( pasteobject is LinearScale )
				return true;
			return false;
		}
	}

	/// <summary>
	/// LinearScale defines a linear display for LGauge
	/// </summary>
    [DesignTimeVisible(false)]
	public class LinearScale : BaseCollectionObject, IFlashTrackInfo, ITrackRectangleFFInfo, IScale
	{
        /// <summary>
        /// _matrix and _invertMatrix are replaced on every OnPaint; the previous instances are
        /// disposed first.
        /// </summary>
        internal Matrix                     _matrix;
        internal Matrix                     _invertMatrix;
        internal Matrix                     _transform;
        internal RectangleFF                _bounds;
        internal double                     _minValue;
        internal double                     _maxValue;

		/// <summary>
		/// Value units covered by one pixel along the horizontal axis: _range divided by the
		/// scale's width in pixels.
		/// </summary>
		private double _horizontalQuantizeValue = 1;
		private double _verticalQuantizeValue = 1;
        private double _range = 1;
        private bool                        _logScale;
        /// <summary>
        /// Log10 of the max and min values, cached by CalcScaleFactors when LogScale is on.
        /// </summary>
        private float                       _logMax;
        private float                       _logMin;
        private DisplayDirection            _direction;
        private LinearTickCollection        _ticks;
        private BandCollection              _bands;
        private LinearNeedleCollection      _needles;
        private DisplayOrientation _orientation = DisplayOrientation.Horizontal;
        /// <summary>
        /// Three-state flag used with IsMinValueNegative: 0 means untouched, 1 means the sign flag
        /// arrived before any value (design time), and 2 means MinValue has already been set.
        /// </summary>
        private int                         _isMinValueNegative;
        private int                         _isMaxValueNegative;

		public LinearScale()
		{
			// Child collections start without a control; Initialize hands it to them later.
			_ticks = new LinearTickCollection( null, this );
            _needles = new LinearNeedleCollection(null, this);
            _bands = new BandCollection(null, this);
            this.ResetProperties();
		}

		protected override void Initialize( IBaseControl basecontrol, BaseCollection collection )
		{
			base.Initialize( basecontrol, collection );

			((IBaseObject)_needles).SetControl(_control);
			((IBaseObject)_ticks).SetControl( _control );
            ((IBaseObject)_bands).SetControl(_control);
			// Scale factors must be computed only once _control is set, because CalcScaleFactors
			// casts it to Control and LGauge.
			this.CalcScaleFactors();

			this.StaticUpdate();
		}

		protected override void WriteXML(XMLPersist info)
		{
            info.AddValue("Name", _name);
            // The defaults given here match ResetProperties and ReadXML; keep all three in step.
            info.AddValue("MaxValue", _maxValue, 10.0d);
            info.AddValue("MinValue", _minValue, 0.0d);
            info.AddValue("LogScale", _logScale, false);
            info.AddValue("Direction", _direction, DisplayDirection.Forward);
            info.AddValue("Bounds", (System.Drawing.RectangleF)_bounds, new System.Drawing.RectangleF(0.1f, 0.1f, 0.8f, 0.8f));
            info.AddValue("Needles", _needles);
            info.AddValue("Ticks", _ticks);
            info.AddValue("Bands", _bands);
        }

		protected override void ReadXML(XMLPersist info)
		{
            string name = "";
            System.Drawing.RectangleF tmpRect = new System.Drawing.RectangleF(0.1f, 0.1f, 0.8f, 0.8f);

            info.GetValue("Name", ref name, "Scale");
            _name = name;
            info.GetValue("MaxValue", ref _maxValue, 10.0d);
            info.GetValue("MinValue", ref _minValue, 0.0d);
            info.GetValue("LogScale", ref _logScale, false);
            _direction = (DisplayDirection)info.GetValue("Direction", _direction, DisplayDirection.Forward);
            info.GetValue("Bounds", ref tmpRect, new System.Drawing.RectangleF(0.1f, 0.1f, 0.8f, 0.8f));
            // A new RectangleFF replaces the old one, so the Updated handler has to be attached
            // again to keep bounds edits redrawing the gauge.
            _bounds = new RectangleFF(tmpRect.X, tmpRect.Y, tmpRect.Width, tmpRect.Height);
            _bounds.Updated += new EventHandler(this.OnUpdated);
            info.GetValue("Needles", _needles);
            info.GetValue("Ticks", _ticks);
            info.GetValue("Bands", _bands);
        }

		private void ResetProperties()
		{
            _bounds = new RectangleFF(0.1f, 0.1f, 0.8f, 0.8f);
			// Subscribing here makes edits to the rectangle's own members trigger a redraw, not
			// only assignments to Bounds.
			_bounds.Updated += new EventHandler(this.OnUpdated);
			_maxValue = 10.0d;
            _minValue = 0.0d;
			_logScale = false;
			_direction = DisplayDirection.Forward;
		}

		/// <summary>
		/// interface to our property grid help subsystem
		/// </summary>
		void IFlashTrackInfo.Configure( string context, FlashTrackBar bar )
		{
			// The track bar is set the same way for every context: a range of 0 to 0.25 with the
			// value shown.
			bar.Min = 0;
			bar.Max = 0.25 ;
			bar.ShowGradient = true;
			bar.ShowPercentage = false;
			bar.ShowValue = true;
		}

		void ITrackRectangleFFInfo.Configure( string context, TrackRectangleFF bar )
		{
			// Bounds are relative to the control, so the rectangle editor is limited to the unit
			// square.
			bar.XMax = 1;
			bar.XMin = 0;
			bar.YMax = 1;
			bar.YMin = 0;
		}

		protected override bool TreeRemove()
		{
			// Child collections leave the tree first, and then this scale removes itself from its
			// owning collection.
			base.TreeRemove();

			((IBaseObject)_ticks).TreeRemove();
			((IBaseObject)_needles).TreeRemove();
            ((IBaseObject)_bands).TreeRemove();

			((IBaseCollection)_collection).RemoveObject( this );
			return true;
		}

		protected override void ConfigureTree( UIConfigDialog dlg, TreeNode treenode )
		{
			_dialog = dlg;
			_treeNode = treenode;
			// Bands, needles and ticks appear as child nodes under this scale's tree node.
			_dialog.AddObject( _bands, treenode );
			_dialog.AddObject( _needles, treenode );
			_dialog.AddObject( _ticks, treenode );
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Collections"), Description("The LinearTickCollection object associated with this scale.")]
		public LinearTickCollection Ticks
		{
			get
			{
				return _ticks;
			}
		}

        [Category("Collections"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("The BandCollection object associated with this scale.")]
        public BandCollection Bands
        {
            get
            {
                return _bands;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Collections"), Description("The LinearNeedleCollection object associated with this scale.")]
		public LinearNeedleCollection Needles
		{
            get
            {
                return _needles;
            }
		}

        [DefaultValue(0.0d), Bindable(true), Description("The minimum value displayed by this scale.")]
        public double MinValue
        {
            get
            {
                return _minValue;
            }
            set
            {
                // If the designer has already set IsMinValueNegative (state 1), a positive value
                // is negated here; for example, flag true and then MinValue = 5 stores -5. After
                // this, the state is 2 for good.
                if ((_isMinValueNegative == 1) && (value > 0))
                    value = -value;
                _isMinValueNegative = 2;
                _minValue = value;
                StaticUpdate();
            }
        }

        [DefaultValue(false), Description("Design-time property used to overcome .NET inability to properly persist negative real values at design time."), Browsable(false)]
        public bool IsMinValueNegative
        {
            get { return (_minValue < 0); }
            set
            {
                // At state 2 the flag acts at once: setting it true on a MinValue of 5 makes it
                // -5. Setting it false never changes the sign.
                if (_isMinValueNegative == 2)
                {
                    // runtime
                    if (value && (_minValue > 0))
                    {
                        _minValue = -_minValue;
                        StaticUpdate();
                    }
                }
                else
                {
                    // design-time
                    if (value)
                        _isMinValueNegative = 1;
                }
            }
        }

        [DefaultValue(10d), Bindable(true), Description("The maximum value displayed by this scale.")]
        public double MaxValue
        {
            get
            {
                return _maxValue;
            }
            set
            {
                // Same sign handling as MinValue, using _isMaxValueNegative.
                if ((_isMaxValueNegative == 1) && (value > 0))
                    value = -value;
                _isMaxValueNegative = 2;
                _maxValue = value;
                StaticUpdate();
            }
        }

        [DefaultValue(false), Description("Design-time property used to overcome .NET inability to properly persist negative real values at design time."), Browsable(false)]
        public bool IsMaxValueNegative
        {
            get { return (_maxValue < 0); }
            set
            {
                if (_isMaxValueNegative == 2)
                {
                    // runtime
                    if (value && (_maxValue > 0))
                    {
                        _maxValue = -_maxValue;
                        StaticUpdate();
                    }
                }
                else
                {
                    // design-time
                    if (value)
                        _isMaxValueNegative = 1;
                }
            }
        }

        [DefaultValue(false), Description("Value indicating that this Scale is logorithmic."), RefreshProperties(RefreshProperties.All)]
        public bool LogScale
        {
            get
            {
                return _logScale;
            }
            set
            {
                // The log clamping is not done here; it happens at the next CalcScaleFactors,
                // which rewrites _minValue and _maxValue.
                _logScale = value;
                StaticUpdate();
            }
        }

        [DefaultValue(typeof(DisplayDirection), "Forward"), Description("Direction of increasing values.")]
        public DisplayDirection Direction
        {
            get { return _direction; }
            set
            {
                _direction = value;
                StaticUpdate();
            }
        }

        [DefaultValue(typeof(RectangleFF), "0.1, 0.1, 0.8, 0.8"), Editor(typeof(TrackRectangleFFValueEditor), typeof(UITypeEditor)), Description("The relative display area for this scale.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RectangleFF Bounds
        {
            get { return _bounds; }
            set
            {
                // The components are copied into the existing rectangle rather than replacing it,
                // which keeps the Updated subscription attached.
                _bounds.X = value.X;
                _bounds.Y = value.Y;
                _bounds.Width = value.Width;
                _bounds.Height = value.Height;
                StaticUpdate();
            }
        }

        internal void CalcScaleFactors()
        {
            if(_logScale)
            {
                // protect against such ratios by replacing with 1.0
                if(_minValue <= 0) _minValue = 1.0;
                if(_maxValue <= 0) _maxValue = 1.0;
                if(_minValue == _maxValue) _maxValue += 1.0;
                // pre-calc values to speed up drawing code
                _logMax = (float)Math.Log10(_maxValue);
                _logMin = (float)Math.Log10(_minValue);
            }

			Size size = ((Control)_control).Size;
			double width = (double) size.Width * _bounds.Width;
			double height = (double) size.Height * _bounds.Height;

			// A scale of zero or negative size is treated as 1 pixel, so the divisions below never
			// divide by zero.
			if( width <= 0 ) width = 1;
			if( height <= 0 ) height = 1;

            _range = _maxValue - _minValue;

			// For example, a 200-pixel-wide control with Bounds.Width 0.8 gives 160 pixels; a
			// range of 10 then gives 0.0625 value units per pixel.
			_horizontalQuantizeValue = _range / width;
			_verticalQuantizeValue = _range / height;

			// Orientation is read from the gauge here and used later by GetPosition and
			// GetValueFromPoint, so both depend on the last call to this method.
			_orientation = ((LGauge)_control)._currentOrientation;
		}

		// to percent from value
        float IScale.GetPosition(double Value)
        {
            float position;
            if (_orientation == DisplayOrientation.Vertical)
            {
                if (_logScale)
                {
                    // For example, with _logMin 0 and _logMax 2, a value of 10 maps to 0.5.
                    position = (float)((Math.Log10(Value) - _logMin) / (_logMax - _logMin));
                }
                else
                {
                    // Linear positions snap down to whole pixel steps. With min 0, range 10 and
                    // step 0.0625, a value of 3.1 gives floor(49.6) = 49 steps, which is 3.0625,
                    // so the position is 0.30625.
                    position = (float)(((Math.Floor((Value - _minValue) / _verticalQuantizeValue) *
                            _verticalQuantizeValue) / _range));
                }
            }
            else
            {
                if (_logScale)
                {
                    position = (float)((Math.Log10(Value) - _logMin) / (_logMax - _logMin));
                }
                else
                {
                    position = (float) (((Math.Floor((Value - _minValue) / _horizontalQuantizeValue) *
                            _horizontalQuantizeValue) / _range));
                }
            }

            if (_direction == DisplayDirection.Reverse)
            {
                // Reversal mirrors the fraction, so 0.30625 becomes 0.69375.
                position = 1.0f - position;
            }

            return position;
        }

        // null op for linear scales
        float IScale.GetAngleFromPoint(PointF point)
		{
			return 0;
		}

        // inverse of getposition
        double IScale.GetValueFromPoint(PointF point)
        {
            // Unlike GetPosition, this works in control pixels and does no quantizing.
            double value = 0.0;
            if (_orientation == DisplayOrientation.Vertical)
            {
                double height = ((LGauge)_control).Height * _bounds.Height;
                // start is the distance from the control's bottom edge to the bottom of the
                // bounds. With height 100 and bounds Y 0.1 and Height 0.8, height is 80 and start
                // is 10, so point.Y 10 gives MaxValue and 90 gives MinValue.
                double start = (1 - _bounds.Y - _bounds.Height) * ((LGauge)_control).Height;
                if (_direction == DisplayDirection.Reverse)
                {
                    // Reversing moves the origin to the far edge and negates the span, which
                    // mirrors the mapping without a separate formula.
                    start += height;
                    height = -height;
                }
                if (_logScale)
                {
                    double logvalue = (1.0d - (point.Y - start) / height) * (_logMax - _logMin) + _logMin;
                    value = Math.Pow(10, logvalue);
                }
                else
                {
                    value = (1.0d - (point.Y - start) / height) * (_maxValue - _minValue) + _minValue;
                }
            }
            else
            {
                double width = ((LGauge)_control).Width * _bounds.Width;
                // With width 200 and bounds X 0.1 and Width 0.8, start is 20 and width is 160, so
                // point.X 100 maps to the midpoint of the range. When reversed, start is 180 and
                // width is -160, so 180 maps to MinValue.
                double start = _bounds.X * ((LGauge)_control).Width;
                if (_direction == DisplayDirection.Reverse)
                {
                    start += width;
                    width = -width;
                }
                if (_logScale)
                {
                    double logvalue = (point.X - start) / width * (_logMax - _logMin) + _logMin;
                    value = Math.Pow(10, logvalue);
                }
                else
                {
                    value = (point.X - start) / width * (_maxValue - _minValue) + _minValue;
                }
            }

            return value;
        }

        // null op for linear scale
        double IScale.GetValueFromAngle(float angle)
        {
            return 0.0d;
        }

		protected override void OnPaint( Graphics g )
		{
			// scale updates its bounds each iteration to handle changes in ctrlsize etc...
			this.CalcScaleFactors();

			// The factors are refreshed before this check, so a zero-size scale still has
			// up-to-date values for the conversion methods.
			if( _bounds.Width == 0 || _bounds.Height == 0 )
				return;

			// begin with grpahics transform
			g.TranslateTransform( _bounds.X, _bounds.Y, System.Drawing.Drawing2D.MatrixOrder.Prepend );
			// Both transforms are prepended, so relative bounds coordinates are mapped through the
			// transform already set on the Graphics.
			g.ScaleTransform( _bounds.Width, _bounds.Height, System.Drawing.Drawing2D.MatrixOrder.Prepend );

			// The previous matrices are disposed before being replaced, so their resources are
			// released on each paint.
			if( _matrix != null ) _matrix.Dispose();
			if( _invertMatrix != null ) _invertMatrix.Dispose();
			_matrix = g.Transform;

			// invert
			_invertMatrix = _matrix.Clone();
			_invertMatrix.Invert();

			// Needles are rebuilt last, after the transforms and scale factors for this paint are
			// in place.
			foreach( LinearNeedle needle in _needles )
				needle.UpdateNeedleShape();
		}

		private void OnUpdated( object sender, EventArgs e )
		{
			this.StaticUpdate();
		}
	}
} // GALDALOR.Instruments.LGauge
