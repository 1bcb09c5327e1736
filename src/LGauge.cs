using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace GALDALOR.Instruments.LGauge
{
	/// <summary>
	/// Linear gauge control that lays out its scales in a horizontal or vertical strip, paints
	/// scales, bands and ticks in the static pass and needles in the dynamic pass, and lets the
	/// user move the selected needle with mouse, wheel or keys.
	/// </summary>
	[Serializable]
	[DesignerSerializer( typeof( GALDALOR.Instruments.LGauge.LGaugeSerializer ), typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer))]
	[Designer(typeof(GALDALOR.Instruments.LGauge.LGaugeDesigner))]
	[DefaultEvent("Slide")]
	[ToolboxBitmap(typeof(LGauge))]
	[Description("Linear Gauge .NET Component")]
	[LicenseProvider(typeof(GALDALOR.Instruments.Common.BaseLicenseProvider))]
	public class LGauge : GALDALOR.Instruments.Common.BaseControl, GALDALOR.Instruments.Common.IUsesImages, ISupportInitialize
	{
		#region member variables/constructors/destructors

		internal GALDALOR.Instruments.Common.DisplayOrientation _orientation;
		/// <summary>
		/// The orientation actually used for layout and hit testing; it is resolved from
		/// _orientation on every static paint, so GM_AUTO follows the current width and height.
		/// </summary>
		internal GALDALOR.Instruments.Common.DisplayOrientation _currentOrientation;

		/// <summary>
		/// The needle that wheel and key input act on; it stays selected after a click until
		/// another click picks a different needle.
		/// </summary>
		protected LinearNeedle _selectedNeedle;
		protected bool _mouseCapture;
		/// <summary>
		/// True until the first static paint, which gives an empty gauge the default scale, needle
		/// and ticks, so a gauge the user emptied later is not refilled.
		/// </summary>
		protected bool _firstPass;

		private LinearScaleCollection _scales;
		private double _largeStep;
		private double _smallStep;
		/// <summary>
		/// Needle value when a drag began, compared on mouse up to decide whether a Change event is
		/// due.
		/// </summary>
		private double _originalValue;
		private GALDALOR.Instruments.Common.MouseControlStyle _mouseControlStyle;
		private GALDALOR.Instruments.Common.ImageCollection _images;

		/// <summary>Creates a new instance of the LGauge class.</summary>
		public LGauge() : base( GALDALOR.Instruments.Common.BackgroundScale.FULL, false )
		{
			_scales = new LinearScaleCollection( this );
			_firstPass = true;
			this.RefreshRate = 30;
			_mouseControlStyle = GALDALOR.Instruments.Common.MouseControlStyle.None;
			_orientation = GALDALOR.Instruments.Common.DisplayOrientation.GM_AUTO;
			_largeStep = 1.0;
			_smallStep = 0.1;
		}

		/// <summary>Returns a reference to the managed control type.</summary>
		/// <returns>A type that represents the actual control type.</returns>
		public override Type GetBaseControlType()
		{
			return typeof(LGauge);
		}

		#region Serialization Methods

		///<summary>Serialization method automatically called by the BaseControl DisplaySettings method.</summary>
		protected override void WriteXML( GALDALOR.Instruments.Common.XMLPersist info )
		{
			info.AddValue( "Captions", _captions );
			info.AddValue( "Scales", _scales );
		}

		///<summary>DeSerialization method automatically called by the BaseControl DisplaySettings method.</summary>
		protected override void ReadXML( GALDALOR.Instruments.Common.XMLPersist info )
		{
			info.GetValue( "Captions", _captions );
			info.GetValue( "Scales", _scales );
			// Reselects the first needle of the first scale after loading, or none when the
			// loaded settings hold no scale or the first scale no needle.
			_selectedNeedle = _scales.Count > 0 ? _scales[0].Needles[0] : null;
		}

		#endregion

		#endregion

		#region Events

		#region Event Delegates

		private EventHandler _slide;
		private EventHandler _change;
		
		#endregion
		
		/// <summary>Occurs every time the control's value changes while the mouse button is down.</summary>
		[Category("Action")]
		[Description("Occurs every time the control's value changes while the mouse button is down.")]
		public event EventHandler Slide
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				_slide += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_slide -= value;
			}
		}
		
		/// <summary>Occurs every time the mouse button is released when using the mouse to alter the value of the control.</summary>
		[Category("Action")]
		[Description("Occurs every time the mouse button is released when using the mouse to alter the value of the control.")]
		public event EventHandler Change
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				_change += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_change -= value;
			}
		}
		
		/// <summary>Fire the Change event.</summary>
		/// <param name="e">All change events require an EventArgs paramater.</param>
		protected void FireChange( EventArgs e )
		{
			if ( _change != null )
				_change( this, e );
		}
		
		/// <summary>Fire the slide event.</summary>
		/// <param name="e">All slide events require an EventArgs paramater.</param>
		protected void FireSlide( EventArgs e )
		{
			if ( _slide != null )
				_slide( this, e );
		}

		#endregion

		#region Public accessors

		/// <summary>Determines the mouse control style affecting the needle.</summary>
		[Category("MouseControl")]	
		[DefaultValue(GALDALOR.Instruments.Common.MouseControlStyle.None)]
		[Description("Determines the mouse control style affecting the needle.")]
		public GALDALOR.Instruments.Common.MouseControlStyle MouseControlStyle
		{
			get{ return _mouseControlStyle; }
			set
			{
				_mouseControlStyle = value;
			}
		}
		
		/// <summary>Determines the large step value for page up/dn and increment mouse style.</summary>
		[Category("MouseControl")]	
		[DefaultValue(1.0)]
		[Description("Determines the large step value for page up/dn and increment mouse style.")]
		public double LargeStep
		{
			get{ return _largeStep; }
			set
			{
				// Negative steps are clamped to zero, so a zero step makes the related keys and
				// the wheel leave the value unchanged.
				if ( value < 0.0 ) value = 0.0;
				_largeStep = value;
			}
		}
		
		/// <summary>Determines the small step value for arrow key movement of the needle.</summary>
		[Category("MouseControl")]	
		[DefaultValue(0.1)]
		[Description("Determines the small step value for arrow key movement of the needle.")]
		public double SmallStep
		{
			get{ return _smallStep; }
			set
			{
				if ( value < 0.0 ) value = 0.0;
				_smallStep = value;
			}
		}

		/// <summary>The Orientation used to display the linear scales.</summary>
		[Category("Appearance")]
		[DefaultValue(GALDALOR.Instruments.Common.DisplayOrientation.GM_AUTO)]
		[Description("The Orientation used to display the linear scales.")]
		public GALDALOR.Instruments.Common.DisplayOrientation Orientation
		{
			get
			{
				return _orientation;
			}
			set
			{
				_orientation = value;
				// Orientation changes the whole layout, so the static image is rebuilt rather than
				// just the needles.
				StaticUpdate();
			}
		}

		/// <summary>The background color.</summary>
		[Category("Appearance")]
		[DefaultValue(typeof(Color), "Control")]
		[Description("The background color.")]
		public System.Drawing.Color BackColor
		{
			get
			{
				return _background.BackColor;
			}
			set
			{
				_background.BackColor = value;
			}
		}

		/// <summary>The image object used to render the background of the control.</summary>
		[Category("Appearance")]
		[Description("The image object used to render the background of the control.")]
		[Editor(typeof(GALDALOR.Instruments.Common.IconDropDownParent), typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GALDALOR.Instruments.Common.ImageWrapper BackPicture
		{
			get
			{
				return _background.BackPicture;
			}
		}

		/// <summary>The line style used to render the outline of this object.</summary>
		[Category("Appearance")]
		[DefaultValue(GALDALOR.Instruments.Common.BevelTypeEnum.NONE)]
		[Description("The line style used to render the outline of this object.")]
		public GALDALOR.Instruments.Common.BevelTypeEnum BorderType
		{
			get
			{
				return _background.BorderType;
			}
			set
			{
				_background.BorderType = value;
			}
		}

		/// <summary>The line width used to render the outline of this object.</summary>
		[Category("Appearance")]
		[DefaultValue(2)]
		[Description("The line width used to render the outline of this object.")]
		public int BorderWidth
		{
			get
			{
				return _background.BorderWidth;
			}
			set
			{
				_background.BorderWidth = value;
			}
		}

		/// <summary>The color of the outline of this object when BorderType is set to Solid.</summary>
		[Category("Appearance")]
		[DefaultValue(typeof(Color), "Black")]
		[Description("The color of the outline of this object when BorderType is set to Solid.")]
		public System.Drawing.Color BorderColor
		{
			get
			{
				return _background.BorderColor;
			}
			set
			{
				_background.BorderColor = value;
			}
		}

		/// <summary>Gets the collection of caption objects</summary>
		[Category("Collections")]
		[Description("Gets the collection of caption objects")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GALDALOR.Instruments.Common.CaptionCollection Captions
		{
			get { return _captions; }
		}

		/// <summary>The Image Collection component associated with this control.</summary>
		[Category("Collections")]
		[DefaultValue(null)]
		[Description("The Image Collection component associated with this control.")]
		public GALDALOR.Instruments.Common.ImageCollection Images
		{
			get { return _images; }
			set
			{ 
				_images = value;
				Invalidate();
			}
		}

		/// <summary>The collection of Scale objects for this instrument.</summary>
		[Category("Collections")]
		[Description("The collection of Scale objects for this instrument.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public LinearScaleCollection Scales
		{
			get { return _scales; }
		}
		#endregion

		#region methods to run the Gauge OnPaint

		/// <summary>Performs static drawing of the control into the graphics context that will be used for subsequent dynamic updates.</summary>
		/// <param name="g">Reference to the graphics context to draw the control into.</param>
		/// <remarks>Derived class implementations can not assume that any dynamic updates will be called after OnPaintStatic or vice versa.</remarks>
		protected override void OnPaintStatic( Graphics g )
		{
			// Auto orientation picks horizontal only when the control is strictly wider than tall;
			// a square control is treated as vertical.
			if ( _orientation == GALDALOR.Instruments.Common.DisplayOrientation.GM_AUTO )
				if ( base.Width > base.Height )
					_currentOrientation = GALDALOR.Instruments.Common.DisplayOrientation.GM_HORIZONTAL;
				else
					_currentOrientation = GALDALOR.Instruments.Common.DisplayOrientation.GM_VERTICAL;
			else
				_currentOrientation = _orientation;

			// Gives a new, empty gauge one scale with a needle, a default tick set and a finer
			// unlabelled tick set so it shows something on the first paint.
			if ( _firstPass && _scales.Count == 0 )
			{
				_scales.Create();
				_scales[0].Needles.Create();
		
				_scales[0].Ticks.Create();
				
				LinearTick t = _scales[0].Ticks.Create();
				t.LabelVisible = false;
				t.Inner = 0.15f;
				t.Outer = 0.45f;
				t.AutoSubCount = 3;
				t.Width = 0.1f;
			}	
			_firstPass = false;

			_background.OnPaint( g, base.Bounds );

			Matrix orig_trans = g.Transform;

			g.SmoothingMode = base.SmoothingMode;

			// Each scale paints under its own transform; the result is stored in scale._transform
			// and the graphics transform is reset before the next scale so transforms do not
			// accumulate.
			Matrix base_trans = g.Transform;
			foreach ( LinearScale scale in _scales )
			{
				((GALDALOR.Instruments.Common.IBaseObject)scale).OnPaint( g );
				((GALDALOR.Instruments.Common.IBaseObject)scale.Bands).OnPaint( g );

				scale._transform = g.Transform;
				g.Transform = base_trans;
			}

			// Ticks are drawn in a second loop after all scales and bands, so no later scale
			// background covers an earlier scale's ticks.
			foreach ( LinearScale scale in _scales )
			{
				g.Transform = scale._transform;
				((GALDALOR.Instruments.Common.IBaseObject)scale.Ticks).OnPaint( g );
			}

			// Captions are positioned relative to the whole control, so they use the transform
			// from before any scale was drawn.
			g.Transform = orig_trans;
			((GALDALOR.Instruments.Common.IBaseObject)this.Captions).OnPaint( g );

			g.Transform = base_trans;
		}

		/// <summary>Performs dynamic drawing of the control into the graphics context.</summary>
		/// <param name="g">Reference to the graphics context to draw the control into.</param>
		/// <remarks>Derived class implementations can not assume that any OnPaintStatic call has preceeded the OnPaintDynamic call. If the control has been
		/// invalidated then the static background has to be redrawn as well.</remarks>
		protected override void OnPaintDynamic( Graphics g )
		{
			Matrix orig_trans = g.Transform;

			// Needles reuse the per-scale transform captured in OnPaintStatic, so this relies on
			// at least one static paint having stored scale._transform.
			foreach ( LinearScale scale in _scales )
			{
				g.Transform = scale._transform;
				((GALDALOR.Instruments.Common.IBaseObject)scale.Needles).OnPaint( g );
			}

			g.Transform = orig_trans;
		}
		
		#endregion

		/// <summary>This method needs to be overriden by derived classes to allow for default construction of the pertinent resources.</summary>
		protected override void InitializeComponent()
		{
			this.Name = "LGauge";
			this.Size = new Size( 200, 50 );
		}

		/// <summary>This method needs to be overriden in derived classes if a dialog configuration is needed.</summary>
		/// <param name="dlg">Reference to the UIConfigDialog object associated with this control.</param>
		/// <remarks>Derived class implementations should call the protected ConfigureDialog methods of any baseobject data members that the derived class has added.</remarks>
		protected override void ConfigureDialog( GALDALOR.Instruments.Common.UIConfigDialog dlg )
		{
			dlg.AddObject( this, "Control" );
			dlg.AddObject( _scales );
			dlg.AddObject( _captions );
			if ( _images != null )
				dlg.AddObject( _images );
		}

		#region mouse handling overrides
		
		/// <summary>The OnMouseWheel method is called when the control is running in interactive mode and the MouseWheel is being scrolled.</summary>
		protected override void OnMouseWheel( MouseEventArgs e )
		{
			// One standard wheel notch (Delta 120) gives 120 / 360 = 1/3, so with LargeStep 1.0
			// the needle moves by about 0.333 per notch.
			float delta = e.Delta / 360.0f;

			// Without a previous selection, the needle nearest the wheel position is chosen and
			// kept for later input.
			if ( _selectedNeedle == null )
				_selectedNeedle = GetNearestNeedle( e.X, e.Y );
				
			if ( _selectedNeedle != null )
			{
				// Needles with MouseControl off ignore the wheel and no Slide event is raised.
				if ( _selectedNeedle.MouseControl == false ) return;
				_selectedNeedle.Value = _selectedNeedle.Value + (_largeStep * delta);
				FireSlide( new EventArgs() );
			}
		}

		/// <summary>The OnKeyDown method is called when the control is running in interactive mode.</summary>
		protected override void OnKeyDown( KeyEventArgs e )
		{
			if ( IsInputKey( e.KeyData ) )
			{
				base.OnKeyDown (e);
			
				// With no needle selected yet, keyboard input picks the needle nearest the top
				// left corner.
				if ( _selectedNeedle == null )
					_selectedNeedle = GetNearestNeedle( 0, 0);
				if ( _selectedNeedle != null && _selectedNeedle.KeyboardInput )
				{
					switch( e.KeyCode )
					{
						case Keys.Home:
							_selectedNeedle.Value = ((LinearScale)_selectedNeedle._scale).MinValue;
							break;
						case Keys.End:
							_selectedNeedle.Value = ((LinearScale)_selectedNeedle._scale).MaxValue;
							break;
						case Keys.Left:
							// Arrow keys only act along the current axis: Left and Right in
							// horizontal layout, Up and Down in vertical layout; the other pair
							// does nothing.
							if ( _currentOrientation == GALDALOR.Instruments.Common.DisplayOrientation.GM_HORIZONTAL )
								_selectedNeedle.Value = _selectedNeedle.Value - _smallStep;
							break;
						case Keys.Right:
							if ( _currentOrientation == GALDALOR.Instruments.Common.DisplayOrientation.GM_HORIZONTAL )
								_selectedNeedle.Value = _selectedNeedle.Value + _smallStep;
							break;
						case Keys.Down:
							if ( _currentOrientation == GALDALOR.Instruments.Common.DisplayOrientation.GM_VERTICAL )
								_selectedNeedle.Value = _selectedNeedle.Value - _smallStep;
							break;
						case Keys.Up:
							if ( _currentOrientation == GALDALOR.Instruments.Common.DisplayOrientation.GM_VERTICAL )
								_selectedNeedle.Value = _selectedNeedle.Value + _smallStep;
							break;
						case Keys.PageDown:
							_selectedNeedle.Value = _selectedNeedle.Value - _largeStep;
							break;
						case Keys.PageUp:
							_selectedNeedle.Value = _selectedNeedle.Value + _largeStep;
							break;
					}
				}
				// Slide is raised for every handled key, including when no needle moved.
				FireSlide( new EventArgs() );
			}
		}

		/// <summary>Called by the control's pre-message-processing engine to determine whether the control processes certain keys and therefore does not need to raise the normal events.  Determines whether the control wants input information or not.</summary>
		/// <param name="key">Reference to a keys enumeration.</param>
		/// <returns>True if the control wants input information.</returns>
		protected override bool IsInputKey( Keys key )
		{
			// Declaring these navigation keys as input keys stops the form from using them for
			// focus movement, so they reach OnKeyDown.
			switch( key )
			{
				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.End:
				case Keys.Home:
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
					return true;
			}
			return base.IsInputKey (key);
		}

		/// <summary>The OnMouseDown method is called when the control is running in interactive mode and the left mouse button is down.</summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			switch( e.Button )
			{
				case MouseButtons.Left:
					OnLButtonDown( e.X, e.Y );
					break;
			}
			base.OnMouseDown (e);
		}

		/// <summary>The OnMouseUp method is called when the control is running in interactive mode and the left mouse button is released.</summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			switch( e.Button )
			{
				case MouseButtons.Left:
					_mouseCapture = false;
					// Change is only raised when a drag actually moved the needle away from its
					// value at mouse down.
					if ( _selectedNeedle != null && _selectedNeedle.Value != _originalValue )
					{
						FireChange( new EventArgs() );
						_selectedNeedle.FireChange( new EventArgs() );
						_originalValue = 0.0;
					}
					break;
			}
			base.OnMouseUp (e);
		}

		/// <summary>The OnMouseMove method is called when the mouse is moving over the control's surface while in runtime mode.</summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if ( _mouseCapture == true )
			{
				switch( e.Button )
				{
					case MouseButtons.Left:
						OnMouseMoveLButton( e.X, e.Y );
						break;
				}
			}
			base.OnMouseMove (e);
		}

		#endregion

		#region needle methods

		/// <summary>Allows the user app to retrieve the needle object associated with the location of the mouse pointer.</summary>
		/// <param name="_X">X-coordinate position of the mouse.</param>
		/// <param name="_Y">Y-coordinate position of the mouse.</param>
		/// <returns>A reference to the LinearNeedle object nearest to the mouse coordinates.</returns>
		public LinearNeedle GetNearestNeedle( int _X, int _Y )
		{
			double shortDist = 9.99999999e6;
			// Mouse Y grows downward while scale positions are measured from the bottom, so Y is
			// flipped before comparing distances.
			_Y = base.Height - _Y;
			LinearNeedle retval = null;
			foreach ( LinearScale scale in _scales )
			{
				foreach ( LinearNeedle needle in scale.Needles )
				{
					double val = needle.Value;
					// A range needle is located by the midpoint of its start and stop values, so a
					// range from 10 to 30 is hit tested at 20.
					if ( needle.NeedleType == GALDALOR.Instruments.Common.NeedleType.RANGE )
						val = ( needle.StartValue + needle.StopValue ) / 2.0;

					if ( _currentOrientation == GALDALOR.Instruments.Common.DisplayOrientation.GM_HORIZONTAL )
					{
						// Scale bounds are fractions of the control size; for example with Width
						// 200, bounds X 0.1, Width 0.8 and position 0.5, the needle lies at 200 *
						// (0.1 + 0.4) = 100 pixels.
						double x = (base.Width * ( scale._bounds.X + ((GALDALOR.Instruments.Common.IScale)scale).GetPosition( val ) * scale._bounds.Width ) );
						// Across the scale the needle is placed at the middle of its Inner to
						// Outer span.
						double y = (base.Height * ( scale._bounds.Y + ( needle.Outer + needle.Inner ) / 2.0 * scale._bounds.Height ) );
						double dist = Math.Sqrt( ( y - _Y ) * ( y - _Y ) + ( x - _X ) * ( x - _X ) );
						// Only a strictly shorter distance replaces the current result, so on a
						// tie the first needle in scale and needle order wins.
						if ( dist < shortDist )
						{
							shortDist = dist;
							retval = needle;
						}
					}
					else
					{
						double x = (base.Width * ( scale._bounds.X + ( needle.Outer + needle.Inner ) / 2.0 * scale._bounds.Width ) );
						double y = (base.Height * ( scale._bounds.Y + ((GALDALOR.Instruments.Common.IScale)scale).GetPosition( val ) * scale._bounds.Height ) );
						double dist = Math.Sqrt( ( y - _Y ) * ( y - _Y ) + ( x - _X ) * ( x - _X ) );
						if ( dist < shortDist )
						{
							shortDist = dist;
							retval = needle;
						}
					}
				}
			}
			return retval;
		}
		#endregion

		#region GMOnMouseXXX helper methods

		internal void OnLButtonDown( int _mouseX, int _mouseY )
		{
			_selectedNeedle = GetNearestNeedle( _mouseX, _mouseY );
			if ( _selectedNeedle != null )
			{
				// The value at mouse down, against which the release decides on Change.
				_originalValue = _selectedNeedle.Value;
				// A needle with MouseControl off is still selected for later keyboard input, but
				// the click does not start a drag or step it.
				if ( _selectedNeedle.MouseControl == false ) return;
				switch( _mouseControlStyle )
				{
					case GALDALOR.Instruments.Common.MouseControlStyle.None:
						// Drag mode: turns on capture so mouse moves drag the needle.
						_mouseCapture = true;
						break;
					case GALDALOR.Instruments.Common.MouseControlStyle.Increment:
					{
						LinearScale scale = (LinearScale)_selectedNeedle._scale;
						// Increment mode steps the needle by LargeStep toward the clicked side
						// instead of jumping to the point; a click exactly on the current value
						// does nothing.
						double m_val = ((GALDALOR.Instruments.Common.IScale)scale).GetValueFromPoint( new PointF( _mouseX, _mouseY ) );
						if ( m_val > _selectedNeedle.Value )
						{
							_selectedNeedle.Value = _selectedNeedle.Value + _largeStep;
						}
						else
						{
							if ( m_val < _selectedNeedle.Value )
								_selectedNeedle.Value = _selectedNeedle.Value - _largeStep;
						}
					}
						break;
				}
			}
		}
		
		private void OnMouseMoveLButton( int _mouseX, int _mouseY )
		{
			if ( _mouseCapture == true && _selectedNeedle != null )
			{
				LinearScale scale = (LinearScale)_selectedNeedle._scale;
				
				// The needle jumps to the value under the pointer on each move while the left
				// button is held.
				double val = ((GALDALOR.Instruments.Common.IScale)scale).GetValueFromPoint( new PointF( _mouseX, _mouseY ) );

				_selectedNeedle.Value = val;
				((GALDALOR.Instruments.Common.IBaseControl)this).DynamicUpdate();
				FireSlide( new System.EventArgs() );
				_selectedNeedle.FireSlide( new System.EventArgs() );
			}
		}
		#endregion

		#region ISupportInitialize

		void ISupportInitialize.BeginInit()
		{
			base.BeginInit();
		}
	
		void ISupportInitialize.EndInit()
		{
			base.EndInit();
			// Scales loaded by designer code are bound to this control and collection before the
			// first static rebuild.
			foreach( LinearScale scale in _scales )
			{
				((GALDALOR.Instruments.Common.IBaseCollectionObject)scale).Initialize( this, _scales );
			}
			StaticUpdate();
			// Initialization changes are not counted as user edits.
			_dirty = false;
		}
		#endregion
	}
}
