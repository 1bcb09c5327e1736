using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GALDALOR.Instruments.Common
{
	/// <summary>The colour, picture and border a control paints behind everything else.</summary>
	public class Background
	{
		private BaseControl _control;
		private BackgroundScale _scale;
		private Color _backColor = SystemColors.Control;
		private ImageWrapper _backPicture;
		private BevelTypeEnum _borderType = BevelTypeEnum.NONE;
		private int _borderWidth = 2;
		private Color _borderColor = Color.Black;

		/// <summary>Creates the background of a control.</summary>
		public Background( BaseControl control, BackgroundScale scale )
		{
			_control = control;
			_scale = scale;
			_backPicture = new ImageWrapper( control );
		}

		/// <summary>The fill colour.</summary>
		public Color BackColor
		{
			get { return _backColor; }
			set { _backColor = value; _control.StaticUpdate(); }
		}

		/// <summary>Which image of the control's ImageCollection is drawn over the colour.</summary>
		public ImageWrapper BackPicture
		{
			get { return _backPicture; }
		}

		/// <summary>Whether a border is drawn.</summary>
		public BevelTypeEnum BorderType
		{
			get { return _borderType; }
			set { _borderType = value; _control.StaticUpdate(); }
		}

		/// <summary>The border's width in pixels.</summary>
		public int BorderWidth
		{
			get { return _borderWidth; }
			set { _borderWidth = value; _control.StaticUpdate(); }
		}

		/// <summary>The border's colour.</summary>
		public Color BorderColor
		{
			get { return _borderColor; }
			set { _borderColor = value; _control.StaticUpdate(); }
		}

		/// <summary>Paints the control's own area, whatever transform the Graphics has: bounds gives the size, its Location (the place on the parent) is not used.</summary>
		public void OnPaint( Graphics g, Rectangle bounds )
		{
			Matrix saved = g.Transform;
			g.ResetTransform();
			Rectangle area = new Rectangle( 0, 0, bounds.Width, bounds.Height );
			using ( SolidBrush brush = new SolidBrush( _backColor ) )
				g.FillRectangle( brush, area );
			Image image = _backPicture.Image;
			if ( image != null && _scale == BackgroundScale.FULL )
				g.DrawImage( image, area );
			if ( _borderType == BevelTypeEnum.SOLID && _borderWidth > 0 )
				using ( Pen pen = new Pen( _borderColor, _borderWidth ) )
					g.DrawRectangle( pen, _borderWidth / 2f, _borderWidth / 2f, area.Width - _borderWidth, area.Height - _borderWidth );
			g.Transform = saved;
		}
	}
}
