using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;
using System.Runtime.CompilerServices;
using GALDALOR.Instruments.Common;
using BaseCollection = GALDALOR.Instruments.Common.BaseCollection;


namespace GALDALOR.Instruments.LGauge
{
	/// <summary>
	/// A needle drawn on an LGauge scale, marking either one value or a range between StartValue
	/// and StopValue, with its shape rebuilt from Inner, Outer, Width and Style.
	/// </summary>
	[DesignTimeVisible(false)]
	[DesignerSerializer(typeof(NeedleSerializer), typeof(CodeDomSerializer))]
	public class LinearNeedle : Shape, IFlashTrackInfo
	{
		// MEMBER VARIABLES ******************************************************

		// Public visible properties
		
		private bool _visible;
		private bool _mouseControl;
		private bool _clip;
		private bool _keyboardInput;
		private bool _snap;                         // If true, the Value of the needle is restricted to multiples of the SnapIncrement.
		private float _inner;                        // Defines the distance from the bottom of the scale to the bottom of the needle.
		private float _outer;                        // Defines the dintance from the bottom of the scale to the tip of the needle.
		private float _width;                        // Defines the width of the needle.
		private double _startValue;                  // Defines the start value of the needle.
		private double _stopValue;                   // Defines the ending value of the needle.
		private double _value;                       // The value of the needle.
		private double _snapIncrement;               // The minimum increment of the Value of the needle.
		private LinearNeedleStyle _style;		    // Defines the shape of the needle.
		private NeedleType _needleType;				// Defines whether the needle position defines a point on the scale, or a range.

        // Additional member variables

		internal IScale _scale;                      // Stores the scale associated with this needle.

		// Events
		private EventHandler _onSlide;
		private EventHandler _onChange;

        // Property Persistence Workaround
        private int _isValueNegative;
        private int _isStartValueNegative;
        private int _isStopValueNegative;


		// CONSTRUCTOR ********************************************************
		/// <summary>
		/// Initializes a new instance of the LinearNeedle
		/// </summary>
		public LinearNeedle()
		{
			ResetProperties();
		}

		//***************** OVERRIDES *****************

		/// <summary>
		/// Used to associate this object with an IBaseControl implementor and its internal BaseCollection
		/// </summary>
		/// <param name="basecontrol">The IBaseControl that this needle is being added to.</param>
		/// <param name="collection">The BaseCollection that this needle is being added to.</param>
		protected override void Initialize(IBaseControl basecontrol, BaseCollection collection)
		{
			base.Initialize (basecontrol, collection);
			// The collection passed in must be a LinearNeedleCollection, otherwise the cast
			// throws. The scale is taken from it before the shape is built, because Range needles
			// need the scale to compute their width.
			this._scale = ((LinearNeedleCollection)collection)._scale;
			UpdateNeedleShape();
		}

		/// <summary>
		/// This method out-of-bounds associates this needle with an IBaseControl implementor
		/// </summary>
		/// <param name="control">IBaseControl to associate this needle with.</param>
		protected override void SetControl(IBaseControl control)
		{
			base.SetControl (control);
			UpdateNeedleShape();
		}

		/// <summary>
		/// This method writes designer information as an XML stream to be serialized as part of a graphical control's definition.
		/// </summary>
		/// <param name="info">XMLPersist object that is serializing the object.</param>
		protected override void WriteXML(XMLPersist info)
		{
			info.AddValue ("Value",_value, 0.0);
			info.AddValue ("Clip", this._clip, true);
			info.AddValue ("Inner", _inner,0.1F);
			info.AddValue ("Outer",_outer,0.75F);
			info.AddValue ("Width", _width, 0.25F);
			info.AddValue ("StartValue", _startValue, 0.0);
			info.AddValue ("StopValue", _stopValue, 0.0);
			info.AddValue ("Style", _style, LinearNeedleStyle.Standard);
			info.AddValue ("Visible", this._visible, true);
			info.AddValue ("MouseControl",_mouseControl,true);
			info.AddValue ("KeyboardInput", _keyboardInput, false);
			info.AddValue ("NeedleType", _needleType, NeedleType.Standard);
			info.AddValue ("Snap", _snap, false);
			info.AddValue ("SnapIncrement", _snapIncrement, 1.0);
			base.WriteXML(info);
		}

		/// <summary>
		/// This method reads designer information as an XML stream to recreate a graphical control.
		/// </summary>
		/// <param name="info">XMLPersist object that is serializing the object.</param>
		protected override void ReadXML(XMLPersist info)
		{
			info.GetValue ("Clip", ref this._clip, true);
			// NeedleType is read before the values because it decides which of them are loaded,
			// either Value alone or StartValue and StopValue, whose midpoint is the Value.
			this._needleType = (NeedleType)info.GetValue ("NeedleType", this._needleType, NeedleType.Standard);
			if (this._needleType == NeedleType.Standard)
			{
				info.GetValue ("Value", ref _value, 0.0);
			}
			else
			{
				info.GetValue ("StartValue", ref _startValue, 0.0);
				info.GetValue ("StopValue", ref _stopValue, 0.0);
				this._value = (this._startValue + this._stopValue) / 2;
			}
			info.GetValue ("Inner", ref _inner, 0.10F);
			info.GetValue ("Outer", ref _outer, 0.75F);
			info.GetValue ("Width", ref _width, 0.25F);
			this._style = (LinearNeedleStyle)info.GetValue ("Style", this._style, LinearNeedleStyle.Standard);
			info.GetValue ("Visible", ref this._visible, true);
			info.GetValue ("MouseControl",ref _mouseControl,true);
			info.GetValue ("KeyboardInput", ref _keyboardInput, false);
			info.GetValue ("Snap", ref _snap, false);
			info.GetValue ("SnapIncrement", ref _snapIncrement, 1.0);
			base.ReadXML(info);
			// The shape is rebuilt only after all extents and the style are loaded.
			UpdateNeedleShape();
		}

		// ************ METHODS ************

		/// <summary>
		/// This method updates the needle shape when any relevant property has changed.
		/// </summary>
		internal void UpdateNeedleShape()
		{
			if (this._control != null )
			{
				// Length runs from the inner to the outer extent. A negative length is possible if
				// Inner is greater than Outer, because neither setter orders them.
				float l = _outer - _inner;											// Needle length
				// The aspect ratio r keeps the needle width in proportion on wide or tall
				// controls. For example, a 400x100 control gives r 4, so a Width of 0.25 becomes a
				// half-width of 0.03125.
				float r = ((LGauge)this._control).Width / (float)((LGauge)this._control).Height;
				float w;									// needle Width
				float start, stop;
				if (_needleType == NeedleType.Range)        // Set needle width or arc size appropriately.
				{
					start = _scale.GetPosition (_startValue);
					stop = _scale.GetPosition (_stopValue);
					// For a range needle the half-width covers half of the span between start and
					// stop, so the shape spans the whole range around its midpoint.
					w = (stop-start) * 0.5F;
				}
				else if (r > 1.0)
				{
					w = _width / r / 2;
				}
				else
				{
					w = _width * r / 2;
				}

				switch(_style)
				{
					case LinearNeedleStyle.BalanceBeam:		// Balance Beam
						float [] apts = new float[]{
							0,0,
							-w/2,0,
							-w/2,l*0.75F,
							-w,l*0.75F,
							0, l,
							w, l*0.75F,
							w/2,l*0.75F,
							w/2,0,
							0,0
						};
						SetShape (apts);
						break;
					case LinearNeedleStyle.Knife:		// Knife Edge
						float [] aptsD = new float[]{
							-w,0,
							-w,l,
							w, l,
							w,0
						};
						SetShape (aptsD);
						break;
					case LinearNeedleStyle.Arrow:		// Arrow
						float [] aptsT = new float[]{
							-w,0,
							0, l,
							w,0
						};
						SetShape (aptsT);
						break;
					case LinearNeedleStyle.Standard:		// Standard
						float [] aptsW = new float[]{
							-w,0,
							-w,l*0.75F,
							0, l,
							w, l*0.75F,
							w,0
						};
						SetShape (aptsW);
						break;
					case LinearNeedleStyle.Dial:		// Dial
						base.MakeCircle(0,l*0.5F,w, l*0.5F, 20);
						break;
					default:
						break;
				}
			}
			return;
		}

		// ***************** EVENTS *****************

		/// <summary>
		/// Occurs every time the needle's value changes while the mouse button is down.
		/// </summary>
		[Category("Action"), Description("Occurs every time the needle's value changes while the mouse button is down.")]
		public event EventHandler Slide
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { _onSlide += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { _onSlide -= value; }
		}

		/// <summary>
		/// Occurs every time the mouse button is released when using the mouse to alter the value of the needle.
		/// </summary>
		[Category("Action"), Description("Occurs every time the mouse button is released when using the mouse to alter the value of the needle.")]
		public event EventHandler Change
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { _onChange += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { _onChange -= value; }
		}

		/// <summary>
		/// This method is called internally by the LinearNeedle to notify the LGauge that its Value has changed.
		/// </summary>
		/// <param name="e">The EventArgs object used to pass the information contained in the event.</param>
		internal void FireChange(EventArgs e)
		{
			if (_onChange != null)
				_onChange(this, e);
		}

		/// <summary>
		/// This method is called internally by the LinearNeedle to notify the LGauge that the user has dragged the needle across the scale
		/// </summary>
		/// <param name="e">The EventArgs object used to pass the information contained in the event.</param>
		internal void FireSlide(EventArgs e)
		{
			if (this._onSlide != null)
				_onSlide(this, e);
		}

		/// <summary>
		/// This method makes the LinearNeedle use its default values.
		/// </summary>
		private void ResetProperties()
		{
			this._value = 0;
			this._snapIncrement = 1.0;
			this._clip = true;
			this._inner = 0.1F;
			this._outer = 0.75F;
			this._width = 0.25F;
			this._backColor = SystemColors.ControlDark;
			this._borderType = BorderType.NoBorder;
			this._style = LinearNeedleStyle.Standard;
			this._needleType = NeedleType.Standard;
			this._visible = true;
			this._mouseControl = true;
			this._keyboardInput = false;
		}

		/// <summary>
		/// The background color used to render this object.
		/// </summary>
		[DefaultValue(typeof(Color), "ControlDark"), Category("Appearance"), Description("The background color used to render this object.")]
		public Color BackColor
		{
			get 
			{  
				return this._backColor; 
			}
			set 
			{  
				if (this._backColor != value)
				{
					this._rebuild = true;
					this._backColor = value;
					StaticUpdate();
				}
			}
		}

		/// <summary>
		/// The line style used to render the outline of this object.
		/// </summary>
		[DefaultValue(BorderType.NoBorder), Category("Appearance"), Description("The line style used to render the outline of this object.")]
		public BorderType BorderType
		{
			get 
			{  
				return this._borderType; 
			}
			set 
			{  
				if (this._borderType != value)
				{
					this._rebuild = true;
					this._borderType = value;
					StaticUpdate();
				}
			}
		}        

		/// <summary>
		/// Value of the needle
		/// </summary>
		[Bindable(true), DefaultValue(0.0), RefreshProperties(RefreshProperties.All)]
		[Editor(typeof (FlashTrackBarValueEditor), typeof (UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Value of the needle")]
		public double Value
		{
			get 
			{
				return this._value; 
			}
			set 
			{
                // Sign flag 1 means the designer's IsValueNegative setter ran before this first
                // Value assignment, so a positive value is flipped here to restore the negative
                // number. State 2 then makes later sets leave the sign alone.
                if ((this._isValueNegative == 1) && (value > 0))
                    value = -value;
                this._isValueNegative = 2;

				// If snap == True, round to the closest SnapIncrement.
				
				if (this._snap)
				{
					// A zero increment would divide by zero in the rounding below, so it is
					// treated as 1.
					if (this._snapIncrement == 0)
						this._snapIncrement = 1.0;
					// Math.Round uses banker's rounding, so with an increment of 1 the value 2.5
					// snaps to 2 and 3.5 snaps to 4.
					value = this._snapIncrement * System.Math.Round(value / this._snapIncrement);
				}

				if (this._needleType == NeedleType.Range)
				{
					// In Range mode the span is kept and re-centred on value. For example, start
					// 2, stop 6 and value 10 give offset 4, start 8 and stop 12, unless clipping
					// moves an end.
					double offset = (this._stopValue - this._startValue);
					this.StartValue = value - offset / 2;
					// Stop is rebuilt from the clipped start and start again from the clipped
					// stop, so a span pushed past either end of the scale stays as wide as it can.
					this.StopValue = this._startValue + offset;
					this.StartValue = this._stopValue - offset;
					// The stored value becomes the midpoint of the clipped range, which may differ
					// from the value that was requested.
					value = (this._startValue + this._stopValue) / 2;
				}
				else
				{
					if (this._clip && this._scale != null)
					{
						if (value < ((LinearScale)this._scale)._minValue)
							value = ((LinearScale)this._scale)._minValue;
						else if (value > ((LinearScale)this._scale)._maxValue)
							value = ((LinearScale)this._scale)._maxValue;
					}
				}
				
				// Change fires only when the stored value actually differs, but the redraw below
				// always runs.
				if (this._value != value)
				{
					this._value = value;
					FireChange(new EventArgs());
				}
				DynamicUpdate();
			}
		}

        /// <summary>
        /// Design-time property used to overcome .NET inability to properly persist negative real values at design time.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(false)]
        [Description("Design-time property used to overcome .NET inability to properly persist negative real values at design time.")]
        public bool IsValueNegative
        {
            get
            {
                // The getter reports the current sign rather than the stored flag, so the designer
                // writes true only for values that are negative.
                return (this._value < 0);
            }
            set
            {
                // The setter works in two phases. Before the value is set it only records the flag
                // as 1, and the Value setter then applies the sign. After the value is set (state
                // 2) it negates the stored value directly.
                if (this._isValueNegative == 2)
                {
                    if (value && this._value > 0)
                        this._value = -this._value;
                }
                else
                {
                    if (value)
                        this._isValueNegative = 1;
                }
            }
        }

        /// <summary>
        /// Determines whether the Value is limited by the MaxValue and MinValue of the scale.
        /// </summary>
        [DefaultValue(true), Description("Determines whether the Value is limited by the MaxValue and MinValue of the scale.")]
        public bool Clip
        {
            get 
            {  
                return this._clip; 
            }
            set 
            {  
                _clip = value; 
                // Turning clipping on re-runs the Value setter, so a value that is already out of
                // range is clamped at once.
                if (_clip)
                    Value = this._value;
                DynamicUpdate();
            }
        }

		/// <summary>
		/// The inner extent of the needle size.
		/// </summary>
		[DefaultValue(0.1f), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Editor(typeof (FlashTrackBarValueEditor), typeof (UITypeEditor))]
        [Description("The inner extent of the needle size.")]
		public float Inner
		{
			get 
			{ 
				return this._inner; 
			}
			set 
			{ 
				if (value < 0) 
					value = 0; 
				this._inner = value;
				UpdateNeedleShape();
				DynamicUpdate();
			}
		}
		
		/// <summary>
		/// The outer extent of the needle size.
		/// </summary>
		[DefaultValue(0.75f), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Editor(typeof (FlashTrackBarValueEditor), typeof (UITypeEditor))]
        [Description("The outer extent of the needle size.")]
		public float Outer
		{
			get 
			{ 
				return this._outer; 
			}
			set 
			{
				if (value < 0) 
					value = 0;
				this._outer = value;
				UpdateNeedleShape();
				DynamicUpdate();
			}
		}

		/// <summary>
		/// Width of the Needle
		/// </summary>
		[DefaultValue(0.25f), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Editor(typeof (FlashTrackBarValueEditor), typeof (UITypeEditor))]
        [Description("Width of the Needle")]
		public float Width
		{
			get 
			{ 
				return this._width; 
			}
			set 
			{ 
				if (value < 0) 
					value = 0; 
				this._width = value;
				UpdateNeedleShape();
				DynamicUpdate();
			}
		}

		/// <summary>
		/// The shape of the needle
		/// </summary>
		[DefaultValue(LinearNeedleStyle.Standard)]
        [Description("The shape of the needle")]
		public LinearNeedleStyle Style
		{
			get 
			{ 
				return this._style; 
			}
			set 
			{ 
				this._style = value;
				UpdateNeedleShape(); 
				DynamicUpdate();	 
			}
		}

		/// <summary>
		/// Determines whether this needle is visible or hidden.
		/// </summary>
		[DefaultValue(true), Description("Determines whether this needle is visible or hidden.")]
		public bool Visible
		{
			get 
			{ 
				return this._visible; 
			}
			set 
			{ 
				this._visible = value;
				DynamicUpdate();
			}
		}


		/// <summary>
		/// The needle display type.
		/// </summary>
		[DefaultValue(NeedleType.Standard), RefreshProperties(RefreshProperties.All)]
        [Description("The needle display type.")]
		public NeedleType NeedleType
		{
			get
			{
				return this._needleType;
			}
			set
			{
				this._needleType = value;
				UpdateNeedleShape();
				DynamicUpdate();
			}
		}

		/// <summary>
		/// The start value of the needle when the NeedleType is set to NeedleType.Range.
		/// </summary>
        [Bindable(true), DefaultValue(0.0), RefreshProperties(RefreshProperties.All)]
        [Editor(typeof(FlashTrackBarValueEditor), typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("The start value of the needle when the NeedleType is set to NeedleType.Range.")]
        public double StartValue
		{
            get
            {
                return this._startValue;
            }
            set
            {
                if ((this._isStartValueNegative == 1) && (value > 0))
                    value = -value;
                this._isStartValueNegative = 2;

                this._startValue = value;
                // Clamping, midpoint update and the Change event apply only in Range mode. In
                // Standard mode the start value is just stored.
                if (this._needleType == NeedleType.Range)
                {
                    if (this._clip && this._scale != null)
                    {
                        if (this._startValue < ((LinearScale)this._scale)._minValue)
                            this._startValue = ((LinearScale)this._scale)._minValue;
                        else if (this._startValue > ((LinearScale)this._scale)._maxValue)
                            this._startValue = ((LinearScale)this._scale)._maxValue;
                    }
                    // The value is set to the midpoint directly rather than through Value, so
                    // Change fires here even when the midpoint did not change.
                    this._value = (this._startValue + this._stopValue) / 2;
                    FireChange(new EventArgs());
                    this.DynamicUpdate();
                }
            }
        }

        /// <summary>
        /// Design-time property used to overcome .NET inability to properly persist negative real values at design time.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(false)]
        [Description("Design-time property used to overcome .NET inability to properly persist negative real values at design time.")]
        public bool IsStartValueNegative
        {
            get
            {
                return (this._startValue < 0);
            }
            set
            {
                if (this._isStartValueNegative == 2)
                {
                    if (value && this._startValue > 0)
                        this._startValue = -this._startValue;
                }
                else
                {
                    if (value)
                        this._isStartValueNegative = 1;
                }
            }
        }

		/// <summary>
		/// The stop value of the needle when the NeedleType is set to NeedleType.Range.
		/// </summary>
        [Bindable(true), DefaultValue(0.0), RefreshProperties(RefreshProperties.All)]
        [Editor(typeof(FlashTrackBarValueEditor), typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("The stop value of the needle when the NeedleType is set to NeedleType.Range.")]
        public double StopValue
		{
			get
			{
				return this._stopValue;
			}
			set
			{
                if ((this._isStopValueNegative == 1) && (value > 0))
                    value = -value;
                this._isStopValueNegative = 2;

				this._stopValue = value;
				if (this._needleType == NeedleType.Range)
				{
					if (this._clip && this._scale != null)
					{
						if (this._stopValue < ((LinearScale)this._scale)._minValue)
							this._stopValue = ((LinearScale)this._scale)._minValue;
						else if (this._stopValue > ((LinearScale)this._scale)._maxValue)
							this._stopValue = ((LinearScale)this._scale)._maxValue;
					}
                    // As with StartValue, the midpoint is written directly and Change always
                    // fires.
                    this._value = (this._startValue + this._stopValue) / 2;
                    FireChange(new EventArgs());
                    this.DynamicUpdate();
				}
			}
		}

        /// <summary>
        /// Design-time property used to overcome .NET inability to properly persist negative real values at design time.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(false)]
        [Description("Design-time property used to overcome .NET inability to properly persist negative real values at design time.")]
        public bool IsStopValueNegative
        {
            get
            {
                return (this._stopValue < 0);
            }
            set
            {
                if (this._isStopValueNegative == 2)
                {
                    if (value && this._stopValue > 0)
                        this._stopValue = -this._stopValue;
                }
                else
                {
                    if (value)
                        this._isStopValueNegative = 1;
                }
            }
        }

		/// <summary>
		/// Enables mouse input for the needle value.
		/// </summary>
		[DefaultValue(true), Description("Enables mouse input for the needle value.")]
		public bool MouseControl
		{
			get
			{
				return this._mouseControl;
			} 
			set
			{
				_mouseControl = value;
			}
		}
		
		/// <summary>
		/// Enables keyboard input for a needle value.
		/// </summary>
		[DefaultValue(false), Description("Enables keyboard input for a needle value.")]
		public bool KeyboardInput
		{
			get
			{
				return this._keyboardInput;
			}
			set
			{
				_keyboardInput = value;
			}
		}

		/// <summary>
		/// Indicates whether the Value will be rounded off to the nearest multiple of SnapIncrement.
		/// </summary>
		[DefaultValue(false), Description("Indicates whether the Value will be rounded off to the nearest multiple of SnapIncrement.")]
		public bool Snap
		{
			get 
			{ 
				return this._snap;
			}
			set 
			{ 
				this._snap = value;
				// Re-assigning the current value applies or drops snapping immediately.
				Value = this._value;
				DynamicUpdate();
			}
		}

		/// <summary>
		/// The incremental change allowed by the Value when Snap is set to true.
		/// </summary>
		[DefaultValue(1.0), Description("The incremental change allowed by the Value when Snap is set to true.")]
		public double SnapIncrement 
		{ 
			get 
			{ 
				return this._snapIncrement;
			}
			set 
			{ 
				// An increment of zero or less is replaced by 1, so snapping always has a positive
				// step.
				if (value <= 0) 
					value = 1.0;
				this._snapIncrement = value;
				Value = this._value;
				DynamicUpdate();
			}
		}

		/// <summary>
		/// OnPaint is called whenever the control needs to be re-rendered.
		/// </summary>
		/// <param name="g">The graphics object to be rendered to.</param>
		protected override void OnPaint(Graphics g)
		{
			// A hidden needle skips both positioning and the base paint.
			if (this._visible) 
			{ 
				switch (this._needleType)
				{
					case NeedleType.Standard:
						this.Reset ();
						float p = this._scale.GetPosition (this._value);
						if (((LGauge)this._control)._currentOrientation == DisplayOrientation.Horizontal)
							this.Translate (p, this._inner);
						else 
						{
							// In vertical orientation the shape is rotated, so the scale position
							// is negated to move along the rotated axis.
							this.Rotate (-90f);
							this.Translate (-p, this._inner);
						}
						break;
					case NeedleType.Range:
						// A range needle's width depends on the current start and stop positions,
						// so its shape is rebuilt on every paint.
						this.UpdateNeedleShape ();
						this.Reset ();
						float pp = this._scale.GetPosition((this._startValue+this._stopValue)/2);
						if (((LGauge)this._control)._currentOrientation == DisplayOrientation.Horizontal)
							this.Translate (pp, this._inner);
						else 
						{
							this.Rotate (-90f);
							this.Translate (-pp, this._inner);
						}
                        break;
                }
				base.OnPaint (g);
			}
        }

        // IFLASHTRACKINFO INTERFACE ******************************************
        void IFlashTrackInfo.Configure(string context, FlashTrackBar bar)
        {
            // These defaults apply to any context that is not matched below.
            bar.Min = 0;
            bar.Max = 10;
            bar.ShowGradient = true;
            bar.ShowPercentage = false;
            bar.ShowValue = true;
            if (context == "Value")
            {
                bar.Min = this._scale.MinValue;
                bar.Max = this._scale.MaxValue;
            }
            else if ((context == "Inner") || (context == "Outer"))
            {
                bar.Min = 0.1;
                bar.Max = 1.0;
                bar.UsesRelativeScale = true;
            }
            else if (context == "Width")
            {
                bar.Min = 0.01;
                bar.Max = 0.15;
                bar.UsesRelativeScale = true;
            }
        }
	}
}
