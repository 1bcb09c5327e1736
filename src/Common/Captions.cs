using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GALDALOR.Instruments.Common
{
	/// <summary>The captions of a control.</summary>
	public class CaptionCollection : BaseCollection
	{
		internal CaptionCollection( IBaseControl basecontrol ) : base( basecontrol )
		{
			_name = "Captions";
			_rootChildName = "Caption";
		}

		/// <summary>Creates a new Caption and adds it to the collection.</summary>
		[Description("Creates a new Caption instance and adds it to the CaptionCollection.")]
		public Caption Create()
		{
			Caption caption = new Caption();
			Add( caption );
			return caption;
		}

		/// <summary>Finds a caption by name, position or reference.</summary>
		public Caption this[ object Index ]
		{
			get { return (Caption)((IBaseCollection)this).Find( Index ); }
		}

		/// <summary>Adds an existing caption.</summary>
		[Description("Adds an existing Caption to the collection.")]
		public int Add( Caption caption )
		{
			((IBaseCollectionObject)caption).Initialize( _control, this );
			int i = _list.Add( caption );
			if ( _control != null )
			{
				if ( ((Control)_control).Container != null )
					((Control)_control).Container.Add( caption );
				StaticUpdate();
			}
			return i;
		}

		/// <summary>Creates a caption.</summary>
		protected override IBaseObject CreateObject()
		{
			return Create();
		}

		/// <summary>Adds a caption.</summary>
		protected override int Add( object o )
		{
			return Add( (Caption)o );
		}

		/// <summary>Only captions are pasted here.</summary>
		protected override bool CanPaste( object pasteobject )
		{
			return pasteobject is Caption;
		}
	}

	/// <summary>A text painted upright over the whole control, centred at a relative position.</summary>
	[DesignTimeVisible(false)]
	public class Caption : BaseCollectionObject
	{
		private string _text = "Caption";
		private float _x = 0.5f;
		private float _y = 0.9f;
		private Font _font = new Font( "Arial", 10 );
		private Color _color = Color.Black;

		/// <summary>The text shown.</summary>
		[Category("Appearance"), DefaultValue("Caption"), Description("The text shown.")]
		public string Text
		{
			get { return _text; }
			set { _text = value; StaticUpdate(); }
		}

		/// <summary>Horizontal centre of the text, 0 at the left edge and 1 at the right.</summary>
		[Category("Layout"), DefaultValue(0.5f), Description("Horizontal centre of the text, 0 at the left edge and 1 at the right.")]
		public float X
		{
			get { return _x; }
			set { _x = value; StaticUpdate(); }
		}

		/// <summary>Vertical centre of the text, 0 at the bottom edge and 1 at the top.</summary>
		[Category("Layout"), DefaultValue(0.9f), Description("Vertical centre of the text, 0 at the bottom edge and 1 at the top.")]
		public float Y
		{
			get { return _y; }
			set { _y = value; StaticUpdate(); }
		}

		/// <summary>The font of the text.</summary>
		[Category("Appearance"), Description("The font of the text.")]
		public Font Font
		{
			get { return _font; }
			set { _font = value; StaticUpdate(); }
		}

		/// <summary>The colour of the text.</summary>
		[Category("Appearance"), DefaultValue(typeof(Color), "Black"), Description("The colour of the text.")]
		public Color Color
		{
			get { return _color; }
			set { _color = value; StaticUpdate(); }
		}

		/// <summary>Draws the text in pixels, centred where the unit-square transform puts (X, Y).</summary>
		protected override void OnPaint( Graphics g )
		{
			if ( string.IsNullOrEmpty( _text ) )
				return;
			Matrix saved = g.Transform;
			PointF[] at = { new PointF( _x, _y ) };
			saved.TransformPoints( at );
			g.ResetTransform();
			SizeF size = g.MeasureString( _text, _font );
			using ( SolidBrush brush = new SolidBrush( _color ) )
				g.DrawString( _text, _font, brush, at[0].X - size.Width / 2, at[0].Y - size.Height / 2 );
			g.Transform = saved;
		}

		/// <summary>Writes the caption's settings.</summary>
		protected override void WriteXML( XMLPersist info )
		{
			info.AddValue( "Text", _text );
			info.AddValue( "X", _x, 0.5f );
			info.AddValue( "Y", _y, 0.9f );
			info.AddValue( "Color", _color, Color.Black );
			info.AddValue( "Font", _font );
		}

		/// <summary>Reads the caption's settings back.</summary>
		protected override void ReadXML( XMLPersist info )
		{
			info.GetValue( "Text", ref _text, "Caption" );
			info.GetValue( "X", ref _x, 0.5f );
			info.GetValue( "Y", ref _y, 0.9f );
			info.GetValue( "Color", ref _color, Color.Black );
			info.GetValue( "Font", ref _font, new Font( "Arial", 10 ) );
		}
	}
}
