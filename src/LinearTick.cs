/*
 * Draws one set of tick marks and labels along a linear gauge scale, taking tick positions from
 * the scale shared by its owning collection. On each paint it rebuilds the tick outline from the
 * control's aspect ratio. When AutoTick is on, it derives a rounded interval and start/stop values
 * from the scale range, then steps through the values linearly or by decades on a log scale. Its
 * state persists through the XML reader/writer pair and a CodeDom serializer, which writes out the
 * six designer-hidden layout properties itself. The file also holds the collection that creates,
 * owns and paints Band objects.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.CodeDom;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Drawing.Text;

using GALDALOR.Instruments.Common;

namespace GALDALOR.Instruments.LGauge
{
	/// <summary>
	/// Summary description for LinearTick.
	/// </summary>
	[DesignTimeVisible(false)]
	[DesignerSerializer(typeof(LinearTickSerializer), typeof(CodeDomSerializer))]
	public class LinearTick : Shape, IFlashTrackInfo, ITrack2DBarInfo
	{
		// Internal linkage
		internal IScale		_scale;

		// Private properties
		private bool						_visible;
		/// <summary>
		/// Defaults come from ResetProperties; ReadXML then overwrites them key by key.
		/// </summary>
		private bool						_autoTick, _labelVisible, _labelAntiAlias;
		private int							_autoCount, _autoSubCount;
		private float						_inner, _outer, _labelPosition;
		private float						_orientation, _width, _delta;
		private double						_startValue, _stopValue;
		private string						_textLabel;	
		private TickStyle					_style;
		private LabelType					_labelType;
		private Color						_color;
		private Font						_font;
		/// <summary>
		/// Starts as one empty entry, so text labels print blank until TextLabel is assigned and
		/// split.
		/// </summary>
		private string[]				_arrayTextLabel = {""};
		TextRenderingHint			m_textRender;
		private StringFormat		m_format;

		// Design time helpers
		private int _isStartValueNegative;
		/// <summary>
		/// Both flags follow the same three states: 0 means untouched, 1 means the designer set the
		/// Is…Negative flag before the value arrived, and 2 means the value has been set. This lets
		/// a sign that was persisted apart from the magnitude be restored in either order.
		/// </summary>
		private int	_isStopValueNegative;

		public LinearTick()
		{
			// Sets every default, including the _backColor field used by BackColor.
			ResetProperties();
			m_textRender = TextRenderingHint.SystemDefault;
		}
		protected override void Initialize(IBaseControl basecontrol, BaseCollection collection)
		{
			base.Initialize (basecontrol, collection);
			// The owner must be a LinearTickCollection, or the cast throws. Its scale is shared,
			// so every tick set in one collection maps values through the same scale.
			_scale = ((LinearTickCollection)collection)._scale;
		}

		protected override void WriteXML(XMLPersist info)
		{
			// Each key is written with its default value beside it. ReadXML reads the same keys
			// with the same defaults.
			info.AddValue("Inner", _inner, (float)0.15);
			info.AddValue("Outer", _outer, (float)0.65);
			info.AddValue("LabelPosition", _labelPosition, (float)0.85);
			info.AddValue("StartValue", _startValue, (double)0);
			info.AddValue("StopValue", _stopValue, (double)10);
			info.AddValue("Visible",_visible,true);
			info.AddValue("LabelAntiAlias",_labelAntiAlias,false);
			info.AddValue("Style",_style,TickStyle.Tick);
			info.AddValue("Orientation",_orientation,(float)0);
			info.AddValue("Width",_width,(float)0.1);
			info.AddValue("AutoTick",_autoTick,false);
			info.AddValue("AutoCount",_autoCount,6);
			info.AddValue("AutoSubCount",_autoSubCount,0);
			info.AddValue("Delta",_delta,(float)1);
			info.AddValue("LabelVisible",_labelVisible,true);
			info.AddValue("Color",_color,Color.Black);
			info.AddValue("LabelType",_labelType,LabelType.Value);
			info.AddValue("TextLabel",_textLabel);
			info.AddValue("TextRendering",m_textRender,TextRenderingHint.SystemDefault);
			// Font is written after the base data, matching the order in which ReadXML reads it.
			base.WriteXML(info);
			info.AddValue("Font",_font);
		}

		protected override void ReadXML(XMLPersist info)
		{
			info.GetValue("Inner",ref _inner, (float)0.15);
			info.GetValue("Outer",ref _outer, (float)0.65);
			info.GetValue("LabelPosition",ref _labelPosition, (float)0.85);
			info.GetValue("StartValue", ref _startValue, (double)0);
			info.GetValue("StopValue",ref _stopValue, (double)10);
			info.GetValue("Visible",ref _visible, true);
			info.GetValue("LabelAntiAlias",ref _labelAntiAlias, false);
			// Style is assigned through its property, so StaticUpdate runs as well.
			Style = (TickStyle)info.GetValue("Style",_style, TickStyle.Tick);
			info.GetValue("Orientation",ref _orientation,(float)0);
			info.GetValue("Width",ref _width, (float)0.1);
			info.GetValue("AutoTick",ref _autoTick, false);
			info.GetValue("AutoCount",ref _autoCount, 6);
			info.GetValue("AutoSubCount",ref _autoSubCount, 0);
			info.GetValue("Delta",ref _delta,(float)1);
			info.GetValue("LabelVisible",ref _labelVisible, true);
			info.GetValue("Color",ref _color, Color.Black);
			_labelType = (LabelType)info.GetValue("LabelType",_labelType, LabelType.Value);
			string str = "";
			info.GetValue("TextLabel",ref str, "");
			// TextLabel goes through its setter so that _arrayTextLabel is split again from the
			// loaded string.
			TextLabel = str;
			m_textRender = (TextRenderingHint)info.GetValue("TextRendering",m_textRender, TextRenderingHint.SystemDefault);
			base.ReadXML(info);
			// A missing Font key falls back to Arial 10, the same font ResetProperties creates.
			info.GetValue("Font", ref _font, new Font("Arial",10));
		}

		private void ResetProperties()
		{
			_startValue			= 0;
			_stopValue			= 10;
			_visible			= true;
			_labelAntiAlias		= false;
			_labelPosition		= 0.85f;
			_backColor			= Color.Black;
			_style				= TickStyle.Tick;
			_autoTick			= true;
			_autoCount			= 6;
			_delta				= 1;
			_font				= new Font("Arial", 10);
			_orientation		= 0;
			_color				= Color.Black;
			_labelType			= LabelType.Value;
			_textLabel			= "";
			_labelVisible		= true;
			_inner				= 0.15f;
			_outer				= 0.65f;
			_autoSubCount		= 0;
			_width				= 0.1f;
			m_textRender		= TextRenderingHint.SystemDefault;
		}

		#region Public properties

		[ Category("Appearance"),
			DefaultValue(typeof(Color),"Black"),
			Description("The background color used to render this object.") ]
		public Color BackColor
		{
			get { return _backColor; }
			set
			{
				// Only a real change sets _rebuild and triggers an update, so assigning the same
				// color again costs nothing.
				if (_backColor != value)
				{
					_rebuild = true;
					_backColor = value;
					this.StaticUpdate();
				}
			}
		}
		[ Category("Appearance"),
			Description("The inner position of the Tick set."),
			Editor(typeof(FlashTrackBarValueEditor),typeof(UITypeEditor)),
			DefaultValue((float)0.15),
			DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden) ]
		public float Inner
		{
			get { return this._inner;}
			set
			{
				// Negative positions are clamped to 0. Values above 1 pass through unchanged.
				if ( value < 0 ) value = 0;
				_inner = value;
				this.StaticUpdate();
			}
		}
		[ Category("Appearance"),
			Description("The outer position of the Tick set."),
			Editor(typeof(FlashTrackBarValueEditor),typeof(UITypeEditor)),
			DefaultValue((float)0.65),
			DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden) ]
		public float Outer
		{
			get { return this._outer;}
			set
			{
				if ( value < 0 ) value = 0;
				_outer = value;
				this.StaticUpdate();
			}
		}
		[ Category("Label"),
			Description("Location of labels"),
			Editor(typeof(FlashTrackBarValueEditor),typeof(UITypeEditor)),
			DefaultValue((float)0.85),
			DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden) ]
		public float LabelPosition
		{
			get { return this._labelPosition;}
			set
			{
				if ( value < 0 ) value = 0;
				_labelPosition = value;
				this.StaticUpdate();
			}
		}
		[ Category("Appearance"),
			Description("The starting value for the tick set."),
			Editor(typeof(FlashTrackBarValueEditor),typeof(UITypeEditor)),
			Bindable(true),
			DefaultValue((double)0),
			DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden) ]
		public double StartValue
		{
			get { return this._startValue;}
			set
			{
				// If IsStartValueNegative was set earlier (state 1), a positive magnitude is
				// negated. For example, flag=true and then StartValue=5 stores -5. The state then
				// moves to 2, so later assignments are stored as given.
				if ( _isStartValueNegative == 1 && value > 0 )
					value = -value;
				_isStartValueNegative = 2;
				_startValue = value;
				this.StaticUpdate();
			}
		}
		[ Browsable(false),
			Description("Design-time property used to overcome .NET inability to properly persist negative real values at design time."),
			DefaultValue(false) ]
		public bool IsStartValueNegative
		{
			get { return (_startValue < 0); }
			set
			{
				// Once the value is known (state 2), a true flag negates a positive stored value
				// in place. Before that, the flag is only remembered in state 1. A false flag
				// never changes anything.
				if ( _isStartValueNegative == 2 )
				{
					if ( value && _startValue > 0 )
						_startValue = -_startValue;
				}
				else if ( value )
					_isStartValueNegative = 1;
			}
		}
		[ Category("Appearance"),
			Description("The ending value for the tick set."),
			Editor(typeof(FlashTrackBarValueEditor),typeof(UITypeEditor)),
			Bindable(true),
			DefaultValue((double)10),
			DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden) ]
		public double StopValue
		{
			get { return this._stopValue;}
			set
			{
				// Follows the same sign-restoring order as StartValue, using its own state flag.
				if ( _isStopValueNegative == 1 && value > 0 )
					value = -value;
				_isStopValueNegative = 2;
				_stopValue = value;
				this.StaticUpdate();
			}
		}
		[ Browsable(false),
			Description("Design-time property used to overcome .NET inability to properly persist negative real values at design time."),
			DefaultValue(false) ]
		public bool IsStopValueNegative
		{
			get { return (_stopValue < 0); }
			set
			{
				if ( _isStopValueNegative == 2 )
				{
					if ( value && _stopValue > 0 )
						_stopValue = -_stopValue;
				}
				else if ( value )
					_isStopValueNegative = 1;
			}
		}
		[ Category("Appearance"),
			Description("Determines whether this tick set is visible."),
			DefaultValue(true) ]
		public bool Visible
		{
			get { return this._visible;}
			set
			{
				this._visible = value;
				this.StaticUpdate();
			}
		}
		[ Category("Appearance"),
			Description("The shape of the tick marks."),
			DefaultValue(TickStyle.Tick) ]
		public TickStyle Style
		{
			set
			{
				this._style = value;
				this.StaticUpdate();
			}
			get { return this._style; }
		}
		[ Category("Label"),
			Description("The orientation for the text on the tic marks"),
			Editor(typeof(FlashTrackBarValueEditor),typeof(UITypeEditor)),
			DefaultValue((float)0) ]
			public float Orientation
		{
			set
			{
				while (value < 0) value += 360;
				_orientation = value;
				this.StaticUpdate();
			}
			get { return this._orientation;	}
		}
		[ Category("Label"),
			Description("The label type to use for tick marks"),
			DefaultValue(LabelType.Value) ]
		public LabelType LabelType
		{
			get { return this._labelType; }
			set
			{
				this._labelType = value;
				this.StaticUpdate();
			}
		}
		[ Category("Label"),
			Description("The text labels to use when LabelType is set to LabelType.Text"),
			DefaultValue("") ]
			public string TextLabel
		{
			set
			{
				_textLabel = value;
				// Comma-separated labels: "Low,,High" gives three entries, with an empty middle
				// one. Assigning null throws, because Split is called on it.
				_arrayTextLabel = _textLabel.Split(',');
				this.StaticUpdate();
			}
			get { return this._textLabel; }
		}
		[ Category("Appearance"),
			Description("The Width of each tick mark"),
			Editor(typeof(FlashTrackBarValueEditor),typeof(UITypeEditor)),
			DefaultValue((float)0.1),
			DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden) ]
			public float Width
		{
			get { return _width;}
			set
			{
				if ( value < 0 ) value = 0;
				_width = value;
				this.StaticUpdate();
			}
		}
		[ Category("Appearance"),
			Description("Flag to automatically calculate tick intervals."),
			DefaultValue(true) ]
		public bool AutoTick
		{
			set
			{
				_autoTick = value;
				this.StaticUpdate();
			}
			get { return this._autoTick;}
		}
		[ Category("Appearance"),
			Description("The maximum number of tick marks to be used when automatcally calculating the tick interval."),
			DefaultValue(6) ]
		public int AutoCount
		{
			set
			{
				_autoCount = value;
				this.StaticUpdate();
			}
			get { return _autoCount; }
		}
		[ Category("Appearance"),
			Description("The number of minor tick marks when automatically calculating the tick interval."),
			DefaultValue(0) ]
		public int AutoSubCount
		{
			set
			{
				_autoSubCount = value;
				this.StaticUpdate();
			}
			get { return _autoSubCount; }
		}
		[ Category("Appearance"),
			Description("The interval between each tick mark."),
			DefaultValue((float)1) ]
		public float Delta
		{
			set
			{
				// Zero and negative intervals are replaced by 1, so the paint loop always moves
				// forward.
				if ( value <= 0 )
					value = 1;
				
				// Only a real change triggers an update and a refresh of the open property dialog.
				// CalcAutoTick assigns through this setter on every paint.
				if ( _delta != value )
				{
					_delta = value;
					this.StaticUpdate();
					
					if ( _dialog != null )
						_dialog.RefreshPropGrid();
				}
			}
			get { return this._delta;}
		}
		[ Category("Label"),
			Description("The color of tick marks and tick labels."),
			DefaultValue(typeof(Color),"Black") ]
		public Color Color
		{
			get { return _color;}
			set
			{
				_color = value;
				this.StaticUpdate();
			}
		}
		[ Category("Label"),
			Description("Determines whether labels for this tick set are visible."),
			DefaultValue(true) ]
		public bool LabelVisible
		{
			get { return this._labelVisible;}
			set
			{
				this._labelVisible = value;
				this.StaticUpdate();
			}
		}
		[ Browsable(false), Category("Label"),
			Obsolete("This property has been deprecated.  Use TextRendering instead"),
			Description("The value indicating whether the label renders with antialiasing."),
			DefaultValue(false) ]
		public bool LabelAntiAlias
		{
			get { return this._labelAntiAlias;}
			set
			{
				this._labelAntiAlias = value;
				this.StaticUpdate();
			}
		}
		[ Category("Label"),
			Description("The quality of text rendering for this control."),
			DefaultValue(TextRenderingHint.SystemDefault) ]
		public System.Drawing.Text.TextRenderingHint TextRendering
		{
			get { return this.m_textRender; }
			set
			{
				m_textRender = value;
				this.StaticUpdate();
			}
		}
		/// <summary>
		/// Get/Set the font used to draw the tick labels
		/// </summary>
		[ Category("Label"),
			Description("The font used to display the tick labels.") ]
		public Font Font
		{
			set
			{
				_font = value;
				this.StaticUpdate();
			}
			get { return this._font; }
		}

		#endregion

		#region Pubilc and overriden methods

		/// <summary>
		/// Picks an interval of 1, 2 or 5 times a power of ten that gives fewer than _autoCount
		/// ticks, then aligns start and stop to it. Worked example: a scale from 0 to 100 with
		/// count 6 gives a raw interval of 16.67, normalized to 1.667 with exponent 1, so the step
		/// is 1×10. That gives floor(100/10)=10 ticks, plus 1 because 10 divides the range exactly,
		/// which makes 11. Since 11 is at least 6, the step moves up to 2 and Delta becomes 20. The
		/// start value is -20, clamped to 0, and the stop value is 120, pulled back to 100.
		/// </summary>
		protected virtual void CalcAutoTick()
		{
			double tmpInterval, tmpSubInterval;
			long startDiv,stopDiv;
			double exponent=0.0;
			// A count of zero leaves the previous Delta, start and stop untouched.
			if ( _autoCount == 0 )
				return;
			// An empty range would make the interval zero. Widening the shared scale by 1 on each
			// side writes that change back to the scale itself.
			if ( _scale.MinValue == _scale.MaxValue )
			{
				_scale.MinValue -= 1;
				_scale.MaxValue += 1;
			}
			tmpInterval = (_scale.MaxValue - _scale.MinValue)/_autoCount;
			
			// These two loops bring the interval into the range (1, 10) and record the power of
			// ten in exponent.
			while ( tmpInterval >= 10 )
			{
				tmpInterval /= 10;
				exponent++;
			}
			while ( tmpInterval <= 1 )
			{
				tmpInterval *= 10;
				exponent--;
			}
			// The mantissa is rounded to 5, 2 or 1. Values from 1.85 up to 4 map to 2.
			if ( tmpInterval >= 4 )
				tmpSubInterval = 5;
			else if ( tmpInterval >= 1.85 && tmpInterval < 4)
				tmpSubInterval = 2;
			else
				tmpSubInterval = 1;
			
			double IntervalSize = tmpSubInterval*Math.Pow(10,exponent);

			int NumberOfTicks = (int)Math.Floor((_scale.MaxValue - _scale.MinValue)/(IntervalSize));
			
			// When the interval divides the range exactly, both ends land on ticks, so one more
			// tick is counted.
			if ( System.Math.IEEERemainder((_scale.MaxValue - _scale.MinValue),IntervalSize) == 0 )
				NumberOfTicks++;
			
			// Too many ticks steps the interval up through 1, 2, 5 and then 10, where it wraps to
			// 1 with the next exponent.
			if ( NumberOfTicks >= _autoCount )
			{
				if ( tmpSubInterval == 1 )
					tmpSubInterval = 2;
				else if ( tmpSubInterval == 2 )
					tmpSubInterval = 5;
				else
				{
					tmpSubInterval = 1;
					exponent++;
				}
			}
			// Minor ticks divide the major interval. For example, an interval of 20 with
			// AutoSubCount 4 gives Delta = 20/5 = 4.
			Delta =(float)(tmpSubInterval*Math.Pow(10,exponent)/((double)_autoSubCount+1));
			
			// Casting to long truncates toward zero. The increments that follow push each end
			// outward before the start is stepped back and the stop forward by one interval.
			startDiv = (long)(_scale.MinValue/this._delta);
			stopDiv = (long)(_scale.MaxValue/this._delta);
			if ( startDiv > 0 )
				startDiv++;
			if ( stopDiv < 0 )
				stopDiv--;

			_startValue = _delta*(double)(startDiv - 1);
			_stopValue = _delta*(double)(stopDiv + 1);
			// Padding is not allowed to cross zero when the scale itself does not.
			if ( _scale.MinValue >= 0 && _startValue < 0 )
				_startValue = 0;
			if ( _scale.MaxValue <= 0 && _stopValue > 0 )
				_stopValue = 0;

			// A final step back inside the scale keeps the first and last ticks within [MinValue,
			// MaxValue].
			if ( _startValue < _scale.MinValue ) _startValue += _delta;
			if ( _stopValue > _scale.MaxValue ) _stopValue -= _delta;
		}
		
		public override void UpdateShape()
		{
			if (_control !=null)
			{
				// The thickness is divided by or multiplied by the aspect ratio, depending on its
				// side, so marks keep a similar visual width. For example, Width 0.1 on a 400×100
				// control gives a ratio of 4 and halfWidth = 0.1/4/4 = 0.00625.
				float ratio = (float)((LGauge)_control).Width/(float)((LGauge)_control).Height;
				float halfWidth;
				
				if (ratio > 1)
					halfWidth = _width/ratio/4;
				else
					halfWidth = _width*ratio/4;
				
				switch(_style)
				{
					case TickStyle.Tick:
						// Even slots hold cross offsets and odd slots hold positions along the
						// tick: (-hw,0), (-hw,len), (hw,len), (hw,0), where len = Outer - Inner,
						// which is 0.5 with the defaults.
						float[] tp = new float[8];
		
						tp[0] = -halfWidth;
						tp[2] = -halfWidth;
						tp[3] = _outer - _inner;
						tp[4] = halfWidth;
						tp[5] = _outer - _inner;
						tp[6] = halfWidth;

						this.SetShape(tp);
						break;

					case TickStyle.Line :
						// Three points: (-hw,0), (0,len), (hw,0). Untouched slots stay 0.
						float[] lp = new float[6];

						lp[0] = -halfWidth;
		
						lp[3] = _outer - _inner;
						lp[4] = halfWidth;
		
						this.SetShape(lp);
						break;
				
					case TickStyle.Triangle :
						// Four points: (0,0), then ±hw at half the length, then (0,len) at the far
						// end.
						float[] trip = new float[8];

						trip[2] = -halfWidth;
						trip[3] = (_outer + _inner)*0.5f - _inner;
						trip[5] = _outer - _inner;
						trip[6] = halfWidth;
						trip[7] = (_outer + _inner)*0.5f - _inner;

						this.SetShape(trip);
						break;
					case TickStyle.Circle:
						// The circle spans half the tick length. The linear paint loop moves it by
						// that same half length.
						this.MakeCircle(halfWidth, (_outer - _inner)*0.5f,50);
						break;
				}
			}
		}
		protected override void OnPaint(Graphics g)
		{
			if (this._visible)
			{
				// The current transform is saved once and restored after each label, so per-tick
				// translations do not build up.
				g.TextRenderingHint = this.TextRendering;
				Matrix m;
				m = g.Transform;

				// The shape is rebuilt on every paint, so resizing the control changes tick
				// thickness without any property being changed.
				UpdateShape();
				
				// This runs before the loops and overwrites _startValue, _stopValue and _delta
				// with the computed values.
				if (_autoTick) CalcAutoTick();

				if (this._scale.LogScale)
				{
					double delta;
					double step,factor;

					// Log stepping needs a positive start and step. These corrections are written
					// back into the fields.
					if ( _startValue <= 0 ) 
						_startValue = 1;
					if ( _delta <= 0 ) 
						_delta = 1;

					// factor is the decade of the current value. The step is Delta times that
					// decade.
					factor = Math.Floor(Math.Log10(this._startValue));

					delta = this._delta;
					step = 0;
			
					for (
						double Value =
						_startValue; Value <= _stopValue; 
						)
			
					{
						float	p = _scale.GetPosition(Value);

						this.Reset();
				
						if ( ((LGauge)_control)._currentOrientation == DisplayOrientation.Horizontal )
							this.Translate(p, _inner);
					
						else
						{
							this.Rotate(-90);
							this.Translate(-p, _inner);
						}
				
						base.OnPaint(g);

						if (_labelVisible)
						{
							// This branch always prints the numeric value, whatever LabelType is
							// set to.
							string txt = Value.ToString("G5");
							SizeF size = MeasureLabel(g, txt);

							//for correct rotation
							float ratio = (float)((LGauge)_control).Width/(float)((LGauge)_control).Height;
						
							if ( ((LGauge)_control)._currentOrientation == DisplayOrientation.Horizontal )
								g.TranslateTransform(p, _labelPosition, MatrixOrder.Prepend);
							else
								g.TranslateTransform(_labelPosition, p, MatrixOrder.Prepend);
							g.ScaleTransform(0.02f, 0.02f);

							if( ((LGauge)_control)._currentOrientation == DisplayOrientation.Horizontal )
							{
								g.RotateTransform(180, MatrixOrder.Prepend);

								if (ratio < 2) g.ScaleTransform(-1/2f, ratio/2);
								else g.ScaleTransform(-1/ratio, 1);

								g.RotateTransform(this._orientation, MatrixOrder.Prepend);
								g.TranslateTransform(-size.Width/3, -size.Height/3);
							}
							else
							{
								g.RotateTransform(180, MatrixOrder.Prepend);

								if (ratio > 0.5f) g.ScaleTransform(-1/(2*ratio), 1/2f);
								else g.ScaleTransform(-1, ratio);

								g.RotateTransform(this._orientation, MatrixOrder.Prepend);
								g.TranslateTransform(-size.Width/2, -size.Height/2);
							}

							using (SolidBrush brush = new SolidBrush(_color))
								g.DrawString(txt, this._font, brush, 0, 0, StringFormat.GenericTypographic);
							g.Transform = m;
						}

						// Worked example: start 1, Delta 1, stop 100 yields 1..9, then the jump to
						// 10, then 10,20..90, then 100. With Delta 2 the sequence is 1, 3, 5, 7,
						// 9, 10, 30, 50, 70, 90, 100, because a value exactly on a decade steps
						// without snapping.
						step = delta*Math.Pow(10,factor);
		
						if (Value == Math.Pow(10,factor) && delta != 1)
						{
							Value += step;
						}
						else
						{
							// Crossing the next power of ten snaps to it exactly and moves into
							// the next decade, so every decade boundary gets a tick.
							if( (Value + step) >= Math.Pow(10,factor+1))
							{
								factor++;
								Value = Math.Pow(10,factor);
							}
							else
							{
								Value +=step;
							}
						}
					}
				}
				else	//LogScale = false;
				{
					int count=0;
					// The upper bound has half a step of slack so that a last tick missed by
					// accumulated rounding is still drawn. For example, ten additions of 0.1 may
					// land just above 1.0.
					for (
						double Value =
						_startValue; Value <= StopValue+_delta*0.5f; 
						Value+=_delta
						)
					{
						float	p = _scale.GetPosition(Value);

						this.Reset();
			
						if ( ((LGauge)_control)._currentOrientation == DisplayOrientation.Horizontal )
							this.Translate(p, _inner);
				
						else
						{
							this.Rotate(-90);
							this.Translate(-p, _inner);
						}

						// Circle shapes are centered, so they are shifted to the middle of the
						// tick length.
						if (_style == TickStyle.Circle)
							this.Translate(0,(_outer - _inner)*0.5f);

						base.OnPaint(g);
						g.Transform = m;

						if (_labelVisible)
						{
							string txt;
							if ( _labelType == LabelType.Value )
								txt = Value.ToString("G5");
							else
							{
								// Text labels cycle: "Low,Mid,High" over five ticks gives Low,
								// Mid, High, Low, Mid.
								txt = _arrayTextLabel[count++];
								if (count >= _arrayTextLabel.Length)
									count=0;
							}
							
							SizeF size = MeasureLabel(g, txt);

							//for correct rotation
							float ratio = (float)((LGauge)_control).Width/(float)((LGauge)_control).Height;
						
							// Labels are placed at (value position, LabelPosition), swapped when
							// vertical, and scaled down to font units. The 180° rotation combined
							// with the negative x scale leaves x unchanged in sign and negates y.
							// The ratio-based factors offset the control's aspect ratio: a ratio
							// of 4 gives x×0.25 and y×1.
							if( ((LGauge)_control)._currentOrientation == DisplayOrientation.Horizontal )
							{
								g.TranslateTransform(p, this._labelPosition, MatrixOrder.Prepend);
								g.ScaleTransform(0.02f, 0.02f);

								g.RotateTransform(180, MatrixOrder.Prepend);

								if (ratio < 2) g.ScaleTransform(-1/2f, ratio/2);
								else g.ScaleTransform(-1/ratio, 1);

								g.RotateTransform(this._orientation, MatrixOrder.Prepend);
								// The label origin is moved back by a third of its measured size
								// here, against half of it in the vertical case.
								g.TranslateTransform(-size.Width/3, -size.Height/3);
							}
							else
							{
								g.TranslateTransform(this._labelPosition, p, MatrixOrder.Prepend);
								g.ScaleTransform(0.02f, 0.02f);

								g.RotateTransform(180, MatrixOrder.Prepend);

								if (ratio > 0.5f) g.ScaleTransform(-1/(2*ratio), 1/2f);
								else g.ScaleTransform(-1, ratio);

								g.RotateTransform(this._orientation, MatrixOrder.Prepend);
								g.TranslateTransform(-size.Width/2, -size.Height/2);
							}
			
							using (SolidBrush brush = new SolidBrush(_color))
								g.DrawString(txt, this._font, brush, 0, 0, StringFormat.GenericTypographic);
							g.Transform = m;
						}
					}
				}
			}
		}

		/// <summary>
		/// Measures a label in world units. GDI+ gives the same size with or without the scale's
		/// transform, so it is measured without it: libgdiplus (Mono) sizes the font by the
		/// transform and fails under the large unit-square scaling, which breaks the Graphics.
		/// </summary>
		private SizeF MeasureLabel(Graphics g, string txt)
		{
			Matrix m = g.Transform;
			g.ResetTransform();
			SizeF size = g.MeasureString(txt, this._font);
			g.Transform = m;
			return size;
		}

		void IFlashTrackInfo.Configure(string context, FlashTrackBar bar)
		{	
			// Every context starts from 0..10. An unrecognized property name keeps that range.
			bar.Min = 0;
			bar.Max = 10;
			bar.ShowGradient = true;
			bar.ShowPercentage = false;
			bar.ShowValue = true;

			if ( context == "Width" )
			{
				bar.Min = 0.005;
				bar.Max = 0.15;
				bar.UsesRelativeScale = true;
				
				return;
			}
			if ( context == "LabelPosition" )
			{
				bar.Min = 0;
				bar.Max = 1;
				bar.UsesRelativeScale = true;

				return;
			}
			if ( context == "Inner" )
			{
				bar.Min = 0.1;
				bar.Max = 1;
				bar.UsesRelativeScale = true;
				
				return;
			}		
			if ( context == "Outer" )
			{
				bar.Min = 0.1;
				bar.Max = 1;
				bar.UsesRelativeScale = true;
				
				return;
			}		
			if ( context == "StartValue" )
			{
				// Start and stop values are limited to the current scale bounds.
				bar.Min = _scale.MinValue;
				bar.Max = _scale.MaxValue;
				
				return;
			}
			if ( context == "StopValue" )
			{
				bar.Min = _scale.MinValue;
				bar.Max = _scale.MaxValue;
				
				return;
			}
			if ( context == "Orientation" )
			{
				bar.Min = -360;
				bar.Max = 360;
			}
		}

		void ITrack2DBarInfo.Configure(string context, Track2DBar bar)
		{
			// Every context gets the same fixed -1..1 range on both axes.
			bar.XMax = 1;
			bar.XMin = -1;
			bar.YMax = 1;
			bar.YMin = -1;
		}
		#endregion

		#region Private Methods

		private void OnUpdated(object sender, EventArgs e)
		{
			this.StaticUpdate();
		}
		#endregion
	}

	/// <summary>
	/// Objects and Groups Serializers
	/// </summary>
	public class LinearTickSerializer : CodeDomSerializer
	{
		public override object Deserialize(IDesignerSerializationManager manager, object codeDomObject)
		{
			CodeDomSerializer baseClassSerializer;
			// The work is handed to the serializer registered for the base type, so the layout of
			// the generated code stays the base type's.
			baseClassSerializer = (CodeDomSerializer)manager.GetSerializer(typeof(LinearTick).BaseType, typeof(CodeDomSerializer));
			return baseClassSerializer.Deserialize(manager, codeDomObject);
		}

		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			CodeDomSerializer baseClassSerializer;
			baseClassSerializer = (CodeDomSerializer)manager.GetSerializer(typeof(LinearTick).BaseType, typeof(CodeDomSerializer));

			object codeObject = baseClassSerializer.Serialize(manager, value);

			// The six properties marked as hidden from designer serialization are written here
			// explicitly, after the base statements, when those statements form a statement
			// collection.
			if (codeObject is CodeStatementCollection)
			{
				CodeStatementCollection statements = (CodeStatementCollection)codeObject;
				PropertyDescriptorCollection props = TypeDescriptor.GetProperties(value);
				SerializeProperty(manager, statements, value, props.Find("Inner", true));
				SerializeProperty(manager, statements, value, props.Find("Outer", true));
				SerializeProperty(manager, statements, value, props.Find("LabelPosition", true));
				SerializeProperty(manager, statements, value, props.Find("StartValue", true));
				SerializeProperty(manager, statements, value, props.Find("StopValue", true));
				SerializeProperty(manager, statements, value, props.Find("Width", true));
			}
			return codeObject;
		}
	}

	/// <summary>
	///  Summary description for BandCollection.
	/// </summary>
	public class BandCollection : BaseCollection
	{
		// Internal linkage
		internal IScale	_scale;

		/// <summary>
		///  Construct a new BandCollection
		/// </summary>
		internal BandCollection(IBaseControl basecontrol, IScale ParentScale)
			: base(basecontrol)
		{
			// The cast throws unless the parent scale is a LinearScale.
			_scale = (LinearScale)ParentScale;
			_name = "Bands";
			_rootChildName="Band";	// Child object name used when building the editCollections
		}

		/// <summary>
		/// Creates a new <see cref="Band"/> instance and adds it to the BandCollection.
		/// </summary>
		[ Description("Creates a new Band instance and adds it to the BandCollection.") ]
		public Band Create()
		{
			Band band = new Band();
			Add(band);
			return band;
		}

		/// <summary>
		/// Gets an existing <see cref="Band"/> object in the BandCollection.
		/// </summary>
		/// <param name="Index">Object index.</param>
		[ Description("Gets an existing Band object in the BandCollection.") ]
		public Band this [object Index] 
		{ 
			get
			{
				// Lookup is left to the base collection's Find. A result that is not a Band makes
				// the cast throw.
				return (Band)(((IBaseCollection)this).Find(Index));
			}
		}

		/// <summary>
		/// Adds an existing <see cref="Band"/> object to this collection.
		/// </summary>
		[ Description("Adds an existing Band object to this collection.") ]
		public int Add(Band band)
		{
			((IBaseCollectionObject)band).Initialize(_control, this);
			// The band is initialized before it is listed, so it already knows its control and
			// collection when it is painted.
			int i = _list.Add(band);				
			if (_control != null)
			{
				// Only a control that is sited in a container registers the band there. The update
				// runs only when a control is present.
				if ( ((System.Windows.Forms.Control)_control).Container != null )
					((System.Windows.Forms.Control)_control).Container.Add(band);
				this.StaticUpdate();
			}
			return(i);
		}
		protected override void OnPaint(Graphics g)
		{
			foreach (IBaseObject b in _list)
			{
				b.OnPaint(g);
			}
		}

		#region IBaseCollection members
		protected override IBaseObject CreateObject() 
		{
			return this.Create();
		}

		protected override int Add(object o)
		{
			return this.Add((Band)o);
		}

		protected override bool CanPaste(object pasteobject)
		{
			// Only Band objects can be pasted; anything else is refused.
			if ( pasteobject is Band )
				return true;
			return false;
		}

		#endregion
	}
}
