using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// A filled polygon given in the shape's own units and placed by its own transform, on top of
	/// the transform of the Graphics it is painted on. Needles, ticks and bands are shapes.
	/// </summary>
	public abstract class Shape : BaseCollectionObject
	{
		#region member variables

		/// <summary>The fill colour.</summary>
		protected Color _backColor = Color.Red;
		/// <summary>Whether an outline is drawn around the fill.</summary>
		protected BorderType _borderType = BorderType.NoBorder;
		/// <summary>True when the brush and pen must be made again from the colour and border.</summary>
		protected bool _rebuild = true;

		private PointF[] _points;
		private Matrix _matrix = new Matrix();
		private SolidBrush _brush;
		private Pen _pen;

		#endregion

		#region Public properties

		/// <summary>The colour the shape is filled with.</summary>
		[DefaultValue(typeof(Color), "Red"), Category("Appearance"), Description("The background color used to render this object.")]
		public Color BackColor
		{
			get { return _backColor; }
			set
			{
				_backColor = value;
				_rebuild = true;
				StaticUpdate();
			}
		}

		/// <summary>The outline drawn around the shape.</summary>
		[DefaultValue(BorderType.NoBorder), Category("Appearance"), Description("The line style used to render the outline of this object.")]
		public BorderType BorderType
		{
			get { return _borderType; }
			set
			{
				_borderType = value;
				_rebuild = true;
				StaticUpdate();
			}
		}

		#endregion

		#region Geometry

		/// <summary>Rebuilds the polygon from the derived object's own properties; a plain shape keeps what SetShape gave it.</summary>
		public virtual void UpdateShape()
		{
		}

		/// <summary>Clears the shape's transform.</summary>
		protected void Reset()
		{
			_matrix.Reset();
		}

		/// <summary>Moves the shape; like every transform call it acts on the points before the calls made earlier.</summary>
		protected void Translate( float dx, float dy )
		{
			_matrix.Translate( dx, dy );
		}

		/// <summary>Turns the shape about its origin by a number of degrees, before the calls made earlier.</summary>
		protected void Rotate( float degrees )
		{
			_matrix.Rotate( degrees );
		}

		/// <summary>Sets the polygon from x, y pairs.</summary>
		protected void SetShape( float[] points )
		{
			_points = new PointF[points.Length / 2];
			for ( int i = 0; i < _points.Length; i++ )
				_points[i] = new PointF( points[2 * i], points[2 * i + 1] );
		}

		/// <summary>Makes the polygon an ellipse of radii rx, ry centred on the origin.</summary>
		protected void MakeCircle( float rx, float ry, int segments )
		{
			MakeCircle( 0, 0, rx, ry, segments );
		}

		/// <summary>Makes the polygon an ellipse of radii rx, ry centred on (cx, cy).</summary>
		protected void MakeCircle( float cx, float cy, float rx, float ry, int segments )
		{
			_points = new PointF[segments];
			for ( int i = 0; i < segments; i++ )
			{
				double a = 2.0 * Math.PI * i / segments;
				_points[i] = new PointF( cx + rx * (float)Math.Cos( a ), cy + ry * (float)Math.Sin( a ) );
			}
		}

		#endregion

		#region Painting and persistence

		/// <summary>Fills the polygon, placed by the shape's transform and then the Graphics', and outlines it when BorderType asks for one.</summary>
		protected override void OnPaint( Graphics g )
		{
			if ( _points == null || _points.Length < 2 )
				return;
			if ( _rebuild || _brush == null )
			{
				if ( _brush != null ) _brush.Dispose();
				if ( _pen != null ) _pen.Dispose();
				_brush = new SolidBrush( _backColor );
				_pen = new Pen( Color.Black, 1 );
				_rebuild = false;
			}

			// The points are taken to pixels here, so the outline is one pixel wide whatever the
			// scale's transform stretches.
			PointF[] pts = (PointF[])_points.Clone();
			_matrix.TransformPoints( pts );
			Matrix trans = g.Transform;
			trans.TransformPoints( pts );
			g.ResetTransform();
			g.FillPolygon( _brush, pts );
			if ( _borderType == BorderType.Solid )
				g.DrawPolygon( _pen, pts );
			g.Transform = trans;
		}

		/// <summary>Writes BackColor and BorderType where they differ from Shape's defaults.</summary>
		protected override void WriteXML( XMLPersist info )
		{
			info.AddValue( "BackColor", _backColor, Color.Red );
			info.AddValue( "BorderType", _borderType, BorderType.NoBorder );
		}

		/// <summary>Reads BackColor and BorderType back.</summary>
		protected override void ReadXML( XMLPersist info )
		{
			info.GetValue( "BackColor", ref _backColor, Color.Red );
			_borderType = (BorderType)info.GetValue( "BorderType", _borderType, BorderType.NoBorder );
			_rebuild = true;
		}

		#endregion
	}
}
