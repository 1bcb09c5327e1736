using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using GALDALOR.Instruments.Common;
using BaseCollection = GALDALOR.Instruments.Common.BaseCollection;
using GALDALOR.Instruments.LGauge;

namespace GALDALOR.Instruments.LGauge
{
	/// <summary>
	/// This class defines a band graphic component: a coloured band between StartValue and
	/// StopValue, drawn from Inner to Outer across the scale.
	/// </summary>
	[DesignTimeVisible(false)]
	[DesignerSerializer(typeof (BandSerializer), typeof (CodeDomSerializer))]
	public class Band : Shape , IFlashTrackInfo
	{
		// MEMBER VARIABLES ******************************************************

		internal IScale _scale;

		private bool _visible;
		private float _inner;
		private float _outer;
		private double _startValue;
		private double _stopValue;

        // Property Persistence Workaround
        private int _isStartValueNegative;
        private int _isStopValueNegative;


		// CONSTRUCTOR ********************************************************

		/// <summary>
		/// Initializes a new instance of the Band class.
		/// </summary>
		public Band()
		{
			ResetProperties();
		}

		//***************** OVERRIDES *****************

		/// <summary>
		/// Initializes the graphics component to the control.
		/// Used by an internal system algorithm.
		/// </summary>
		protected override void Initialize(IBaseControl basecontrol, BaseCollection collection)
		{
			base.Initialize (basecontrol, collection);
			// The collection passed in must be a BandCollection, and the band reads its scale from
			// it.
			this._scale = ((BandCollection)collection)._scale;
		}

		/// <summary>
		/// Writes data to an XML stream.
		/// Used by an internal system algorithm.
		/// </summary>
		protected override void WriteXML(XMLPersist info)
		{
			// These defaults of 7 to 10 and 0.35 to 0.55 must match ResetProperties and the
			// DefaultValue attributes, or unchanged values may be written or lost.
			info.AddValue ("StartValue", _startValue, 7.0);
			info.AddValue ("StopValue", _stopValue, 10.0);
			info.AddValue ("Visible", this._visible, true);
			info.AddValue ("Inner", _inner, 0.35F);
			info.AddValue ("Outer",_outer, 0.55F);
			base.WriteXML (info);
		}

		/// <summary>
		/// Reads data from an XML stream.
		/// Used by an internal system algorithm.
		/// </summary>
		protected override void ReadXML(XMLPersist info)
		{
			info.GetValue ("StartValue", ref _startValue, 7.0);
			info.GetValue ("StopValue", ref _stopValue, 10.0);
			info.GetValue ("Visible", ref this._visible, true);
			info.GetValue ("Inner", ref this._inner, 0.35F);
			info.GetValue ("Outer", ref this._outer, 0.55F);
			base.ReadXML (info);
		}

		// ************ METHODS ************

		private void ResetProperties()
		{
			_startValue = 7.0;
			_stopValue = 10.0;
			_visible = true;
			_inner = 0.35F;
			_outer = 0.55F;
		}

		/// <summary>
		/// Identifies where the band begins in terms of scale value.
		/// </summary>
		[DefaultValue(7.0), Bindable(true)]
		[Editor(typeof (FlashTrackBarValueEditor), typeof (UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Starting value for the band")]
		public double StartValue
		{
			get 
			{ 
				return this._startValue; 
			}
			set 
			{
                // This uses the same two-phase sign restore as LinearNeedle. Flag 1 comes from
                // IsStartValueNegative being set earlier by the designer, and 2 marks the value as
                // already assigned.
                if ((this._isStartValueNegative == 1) && (value > 0))
                    value = -value;
                this._isStartValueNegative = 2;

                // Band values are not clamped to the scale or ordered, so StartValue may be
                // greater than StopValue.
                this._startValue = value; 
				StaticUpdate();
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
                // After the value is assigned, a true flag negates the stored value directly.
                // Before that, the flag is only recorded for the value setter to apply.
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
		/// Identifies where the band ends in terms of scale value.
		/// </summary>
		[DefaultValue(10.0), Bindable(true)]
		[Editor(typeof (FlashTrackBarValueEditor), typeof (UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Ending value for the band")]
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
				StaticUpdate();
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
		/// Flag for visibility
		/// </summary>
		[DefaultValue(true)]
        [Description("Flag for visibility")]
		public bool Visible
		{
			get 
			{ 
				return this._visible; 
			}
			set 
			{ 
				this._visible = value;
				StaticUpdate();
			}
		}

		/// <summary>
		/// Defines the inner extent of the band.
		/// </summary>
		[DefaultValue(0.35F), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Editor(typeof (FlashTrackBarValueEditor), typeof (UITypeEditor))]
        [Description("The band starting position.")]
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
				StaticUpdate();
			}
		}

		/// <summary>
		/// Defines the outer extent of the band.
		/// </summary>
		[DefaultValue(.55F), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Editor(typeof (FlashTrackBarValueEditor), typeof (UITypeEditor))]
        [Description("The band ending position")]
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
				StaticUpdate();
			}
		}

		/// <summary>
		/// OnPaint is called whenever the control needs to be re-rendered.
		/// </summary>
		/// <param name="g">The graphics object to be rendered to.</param>
		protected override void OnPaint(Graphics g)
		{
			if (this._visible)
			{
				this.Reset();
				float p1 = this._scale.GetPosition(this._startValue);
				float p2 = this._scale.GetPosition(this._stopValue);
				if (((LGauge)this._control)._currentOrientation == DisplayOrientation.Horizontal)
				{
					// This is a closed rectangle whose first point is repeated at the end. The
					// vertical form swaps the coordinates, so positions along the scale run on the
					// y axis.
					float[] pts = new float[]{p1, this._inner, p1, this._outer, p2, this._outer, p2, this._inner, p1, this._inner};
					this.SetShape(pts);
				}
				else 
				{
					float[] pts = new float[]{ this._inner, p1, this._outer, p1, this._outer, p2, this._inner, p2, this._inner, p1};
					this.SetShape(pts);
				}
				base.OnPaint (g);
			}
        }

        // IFLASHTRACKINFO INTERFACE ******************************************
        void IFlashTrackInfo.Configure(string context, FlashTrackBar bar)
        {
            bar.Min = 0;
            bar.Max = 10;
            bar.ShowGradient = true;
            bar.ShowPercentage = false;
            bar.ShowValue = true;
            // The value sliders cover the scale's range, and the extents are relative values from
            // 0 to 1.
            if ((context == "StartValue") || (context == "StopValue"))
            {
                bar.Min = this._scale.MinValue;
                bar.Max = this._scale.MaxValue;
            }
            else if ((context == "Inner") || (context == "Outer"))
            {
                bar.Min = 0;
                bar.Max = 1.0;
                bar.UsesRelativeScale = true;
            }
        }
	}
}
