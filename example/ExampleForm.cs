/*
 * Builds a demonstration window holding two LGauge controls, set up only through their public
 * collections and properties, and writes their events to the console. The constructor fills each
 * gauge by calling Create on its captions, scales, bands, ticks and needles, with AddBand and
 * AddNeedle handling the repeated steps. It then hooks Slide and Change on both gauges and adds
 * them to the form. Values turns a gauge's needles into one log line, and DrawPicture makes the
 * tank gauge's background image. Main starts either this form or DesignerHost.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GALDALOR.Instruments.Common;
using GALDALOR.Instruments.LGauge;
using TickStyle = GALDALOR.Instruments.Common.TickStyle;

namespace LGaugeExample
{
	/// <summary>
	/// A form with a horizontal and a vertical gauge built through the public API. Drag a needle,
	/// use the wheel, click the tank gauge to step it, or click it and use the keys; events are
	/// written to the console.
	/// </summary>
	public class ExampleForm : Form
	{
		private LGauge _horizontal = new LGauge();
		private LGauge _vertical = new LGauge();

		public ExampleForm()
		{
			Text = "LGauge example";
			ClientSize = new Size( 760, 500 );

			// Horizontal gauge: a linear scale with bands and every needle style, and a log scale.
			_horizontal.Name = "speed";
			// SetBounds places the gauge in form pixels; everything inside it is placed in
			// fractions of the gauge, through RectangleFF bounds and caption X and Y.
			_horizontal.SetBounds( 10, 10, 560, 230 );
			_horizontal.BackColor = Color.Ivory;
			_horizontal.BorderType = BevelTypeEnum.SOLID;
			_horizontal.BorderColor = Color.DarkSlateGray;
			Caption title = _horizontal.Captions.Create();
			title.Text = "Speed (drag a needle, or use the wheel)";
			// Caption positions are fractions of the gauge, and as the tests show, Y counts up
			// from the bottom, so 0.93 puts the title near the top edge.
			title.Y = 0.93f;
			Caption log = _horizontal.Captions.Create();
			log.Text = "Log scale 1 to 1000";
			log.X = 0.82f;
			log.Y = 0.1f;

			LinearScale speed = _horizontal.Scales.Create();
			speed.MaxValue = 100;
			// Bounds are X, Y, width and height as fractions of the gauge; this scale takes the
			// left 60 percent, leaving room for the log scale that starts at 0.68.
			speed.Bounds = new RectangleFF( 0.03f, 0.08f, 0.6f, 0.72f );
			// The three bands meet end to end, so 0 to 100 is covered with no gap or overlap.
			AddBand( speed, 0, 60, Color.LightGreen );
			AddBand( speed, 60, 85, Color.Gold );
			AddBand( speed, 85, 100, Color.Tomato );
			LinearTick minor = speed.Ticks.Create();
			minor.Style = TickStyle.Circle;
			// In the tests AutoSubCount 1 halves a step of 20 to 10, so a count of 4 splits each
			// major step into five.
			minor.AutoSubCount = 4;
			minor.Inner = 0.2f;
			minor.Outer = 0.3f;
			minor.LabelVisible = false;
			LinearTick major = speed.Ticks.Create();
			major.Inner = 0.1f;
			major.Font = new Font( "Arial", 4 );
			AddNeedle( speed, 30, LinearNeedleStyle.Standard, Color.Navy );
			// AddNeedle returns the needle, so the knife's width can be set in the same statement.
			AddNeedle( speed, 50, LinearNeedleStyle.Knife, Color.DarkViolet ).Width = 0.1f;
			AddNeedle( speed, 70, LinearNeedleStyle.Arrow, Color.DarkGreen );
			LinearNeedle dial = AddNeedle( speed, 90, LinearNeedleStyle.Dial, Color.Maroon );
			// These handlers report only this needle; the gauge-wide handlers hooked further down
			// report every needle at once. In the tests Slide fires while dragging and Change on
			// release.
			dial.Slide += delegate { Console.WriteLine( "Slide on needle " + dial + ": " + dial.Value.ToString( "0.##" ) ); };
			dial.Change += delegate { Console.WriteLine( "Change on needle " + dial + ": " + dial.Value.ToString( "0.##" ) ); };

			LinearScale level = _horizontal.Scales.Create();
			// A log scale needs a minimum above zero; 1 to 1000 spans three decades, so 10 sits a
			// third of the way along.
			level.LogScale = true;
			level.MinValue = 1;
			level.MaxValue = 1000;
			level.Bounds = new RectangleFF( 0.68f, 0.22f, 0.27f, 0.58f );
			LinearTick decades = level.Ticks.Create();
			decades.Style = TickStyle.Line;
			// With AutoTick off, StartValue, StopValue and Delta are used as given instead of
			// being computed from the scale's range.
			decades.AutoTick = false;
			decades.StartValue = 1;
			decades.StopValue = 1000;
			decades.LabelVisible = false;
			LinearTick powers = level.Ticks.Create();
			powers.AutoTick = false;
			powers.StartValue = 1;
			powers.StopValue = 1000;
			powers.Delta = 9;
			powers.Inner = 0.4f;
			powers.Outer = 0.6f;
			powers.Font = new Font( "Arial", 4 );
			AddNeedle( level, 20, LinearNeedleStyle.BalanceBeam, Color.SteelBlue );

			// Vertical gauge: reversed depth scale with text labels, a range needle and a keyboard
			// needle; each click steps the nearest needle by LargeStep toward the click.
			_vertical.Name = "tank";
			_vertical.SetBounds( 590, 10, 160, 440 );
			_vertical.MouseControlStyle = MouseControlStyle.Increment;
			_vertical.LargeStep = 5;
			_vertical.SmallStep = 1;
			ImageCollection images = new ImageCollection();
			images.Images.Add( DrawPicture( 64, 128 ) );
			// The collection is assigned here, so index 0 refers to the bitmap added just above.
			_vertical.Images = images;
			_vertical.BackPicture.ImageIndex = 0;
			Caption depth = _vertical.Captions.Create();
			depth.Text = "Depth (click, keys)";
			depth.Y = 0.96f;
			// White keeps the caption readable on the dark picture.
			depth.Color = Color.White;

			LinearScale tank = _vertical.Scales.Create();
			tank.MaxValue = 50;
			// Reverse runs the values the other way along the scale; in the tests a reversed 2 of
			// 10 is drawn at 0.8 of the length.
			tank.Direction = DisplayDirection.Reverse;
			tank.Bounds = new RectangleFF( 0.1f, 0.05f, 0.8f, 0.85f );
			AddBand( tank, 40, 50, Color.OrangeRed ).BorderType = GALDALOR.Instruments.Common.BorderType.Solid;
			LinearTick words = tank.Ticks.Create();
			words.Style = TickStyle.Triangle;
			words.AutoTick = false;
			words.StartValue = 0;
			words.StopValue = 50;
			// Delta 25 over 0 to 50 gives ticks at 0, 25 and 50, one for each of the three
			// comma-separated words in TextLabel.
			words.Delta = 25;
			words.LabelType = LabelType.Text;
			words.TextLabel = "Top,Middle,Bottom";
			words.Color = Color.White;
			words.BackColor = Color.White;
			words.LabelPosition = 0.7f;
			words.Font = new Font( "Arial", 4 );
			// The alpha of 120 makes the range translucent so the scale shows through; in the
			// tests a range needle's Value is the middle of StartValue and StopValue.
			LinearNeedle range = AddNeedle( tank, 0, LinearNeedleStyle.Knife, Color.FromArgb( 120, Color.Aqua ) );
			range.NeedleType = NeedleType.Range;
			range.StartValue = 10;
			range.StopValue = 20;
			// Inner and Outer split the scale's width, so the range (0.05 to 0.3) and the keyboard
			// needle (0.35 to 0.95) sit side by side without overlapping.
			range.Inner = 0.05f;
			range.Outer = 0.3f;
			LinearNeedle keys = AddNeedle( tank, 30, LinearNeedleStyle.Standard, Color.Yellow );
			// KeyboardInput lets this needle take Home, End, Page and arrow keys, which reach the
			// gauge only while it has focus.
			keys.KeyboardInput = true;
			keys.Inner = 0.35f;
			keys.Outer = 0.95f;

			foreach ( LGauge gauge in new LGauge[] { _horizontal, _vertical } )
			{
				// Each pass copies the loop variable into its own local g, so every delegate logs
				// the gauge it was attached to.
				LGauge g = gauge;
				g.Slide += delegate { Console.WriteLine( "Slide on " + g.Name + ": " + Values( g ) ); };
				g.Change += delegate { Console.WriteLine( "Change on " + g.Name + ": " + Values( g ) ); };
				Controls.Add( g );
			}

			Button settings = new Button();
			settings.Text = "Settings...";
			settings.SetBounds( 10, 260, 100, 28 );
			// DisplaySettings opens the settings dialog modally; in the tests, Cancel undoes
			// changes made in it.
			settings.Click += delegate { _horizontal.DisplaySettings(); };
			Controls.Add( settings );
		}

		/// <summary>
		/// Creates the band through the scale's own collection so it belongs to that scale, and
		/// returns it so callers can set more, such as a border.
		/// </summary>
		private static Band AddBand( LinearScale scale, double start, double stop, Color color )
		{
			Band band = scale.Bands.Create();
			band.StartValue = start;
			band.StopValue = stop;
			band.BackColor = color;
			return band;
		}

		/// <summary>
		/// Value goes through the needle's clipping against its scale, so a value inside the
		/// scale's range is kept as given.
		/// </summary>
		private static LinearNeedle AddNeedle( LinearScale scale, double value, LinearNeedleStyle style, Color color )
		{
			LinearNeedle needle = scale.Needles.Create();
			needle.Style = style;
			needle.BackColor = color;
			needle.Value = value;
			return needle;
		}

		/// <summary>Every needle of a gauge with its value.</summary>
		private static string Values( LGauge gauge )
		{
			// Every needle adds a leading space, which Trim removes; a gauge without needles gives
			// an empty string.
			string text = "";
			foreach ( LinearScale scale in gauge.Scales )
				foreach ( LinearNeedle needle in scale.Needles )
					text += " " + needle + "=" + needle.Value.ToString( "0.##" );
			return text.Trim();
		}

		/// <summary>The background picture, drawn here so no art file is needed: water under a dark sky.</summary>
		private static Bitmap DrawPicture( int width, int height )
		{
			// The 90 degree gradient runs top to bottom from MidnightBlue to Teal. The lines start
			// a quarter of the way down, repeat every 12 pixels and each slant 4 pixels; for
			// height 128 they start at 32 and the last begins at 124.
			Bitmap picture = new Bitmap( width, height );
			using ( Graphics g = Graphics.FromImage( picture ) )
			using ( LinearGradientBrush brush = new LinearGradientBrush( new Rectangle( 0, 0, width, height ), Color.MidnightBlue, Color.Teal, 90f ) )
			{
				g.FillRectangle( brush, 0, 0, width, height );
				for ( int y = height / 4; y < height; y += 12 )
					g.DrawLine( Pens.CadetBlue, 0, y, width, y + 4 );
			}
			return picture;
		}

		[STAThread]
		private static void Main( string[] args )
		{
			// With "--designer" as the first argument, DesignerHost runs instead of the form.
			if ( args.Length > 0 && args[0] == "--designer" )
			{
				DesignerHost.Run();
				return;
			}
			// Visual styles must be enabled before the first control is created for them to apply.
			Application.EnableVisualStyles();
			Application.Run( new ExampleForm() );
		}
	}
}
