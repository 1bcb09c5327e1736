using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// A rectangle of floats that tells its owner when it changes, so an owner that hands it out
	/// (LinearScale.Bounds) sees edits made on it in place.
	/// </summary>
	[TypeConverter(typeof(RectangleFFConverter))]
	public class RectangleFF
	{
		private float _x, _y, _width, _height;

		/// <summary>Raised after each change of X, Y, Width or Height.</summary>
		public event EventHandler Updated;

		/// <summary>Creates a rectangle.</summary>
		public RectangleFF( float x, float y, float width, float height )
		{
			_x = x;
			_y = y;
			_width = width;
			_height = height;
		}

		/// <summary>The left edge.</summary>
		[Description("The left edge.")]
		public float X
		{
			get { return _x; }
			set { _x = value; OnUpdated(); }
		}

		/// <summary>The bottom edge.</summary>
		[Description("The bottom edge.")]
		public float Y
		{
			get { return _y; }
			set { _y = value; OnUpdated(); }
		}

		/// <summary>The width.</summary>
		[Description("The width.")]
		public float Width
		{
			get { return _width; }
			set { _width = value; OnUpdated(); }
		}

		/// <summary>The height.</summary>
		[Description("The height.")]
		public float Height
		{
			get { return _height; }
			set { _height = value; OnUpdated(); }
		}

		private void OnUpdated()
		{
			if ( Updated != null )
				Updated( this, EventArgs.Empty );
		}

		/// <summary>The same rectangle as a RectangleF.</summary>
		public static explicit operator RectangleF( RectangleFF r )
		{
			return new RectangleF( r._x, r._y, r._width, r._height );
		}

		/// <summary>Two rectangles are equal when their edges are.</summary>
		public override bool Equals( object obj )
		{
			RectangleFF r = obj as RectangleFF;
			return r != null && (RectangleF)r == (RectangleF)this;
		}

		/// <summary>A hash of the edges.</summary>
		public override int GetHashCode()
		{
			return ((RectangleF)this).GetHashCode();
		}

		/// <summary>"X, Y, Width, Height" in invariant numbers.</summary>
		public override string ToString()
		{
			return string.Format( CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}", _x, _y, _width, _height );
		}
	}

	/// <summary>Reads a RectangleFF from "X, Y, Width, Height" and lets the property grid expand its edges.</summary>
	public class RectangleFFConverter : ExpandableObjectConverter
	{
		/// <summary>Strings convert.</summary>
		public override bool CanConvertFrom( ITypeDescriptorContext context, Type sourceType )
		{
			return sourceType == typeof(string) || base.CanConvertFrom( context, sourceType );
		}

		/// <summary>Parses "X, Y, Width, Height".</summary>
		public override object ConvertFrom( ITypeDescriptorContext context, CultureInfo culture, object value )
		{
			string s = value as string;
			if ( s == null )
				return base.ConvertFrom( context, culture, value );
			string[] parts = s.Split( ',' );
			if ( parts.Length != 4 )
				throw new FormatException( "RectangleFF takes four numbers: X, Y, Width, Height." );
			float[] f = new float[4];
			for ( int i = 0; i < 4; i++ )
				f[i] = float.Parse( parts[i].Trim(), CultureInfo.InvariantCulture );
			return new RectangleFF( f[0], f[1], f[2], f[3] );
		}
	}
}
