/*
 * Checks what a user sees and does with the gauge. It covers painted pixels for default,
 * code-built, captioned and pictured gauges; drag, click, wheel and key input; nearest-needle
 * picking; and the licence provider. The expected pixels place the default scale from 0.1 to 0.9
 * of the gauge's length with values 0 to 10, and vertical gauges count Y up from the bottom. Each
 * test paints before probing, since the gauge fills itself and picks its orientation on paint.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.Instruments.Common;
using GALDALOR.Instruments.LGauge;
using Xunit;
using static LGauge.Tests.Helpers;
using TickStyle = GALDALOR.Instruments.Common.TickStyle;

namespace LGauge.Tests
{
	/// <summary>One test a job the gauge does for its user.</summary>
	public class JobTests
	{
		[Fact]
		public void DefaultGaugeFillsItselfOnFirstPaintAndLaysOutByShape()
		{
			var wide = Gauge( 400, 100 );
			// An empty gauge, once painted, must hold one scale with one needle and two ticks, and
			// a 400 by 100 shape must lay out horizontally.
			Bitmap bmp = Paint( wide );
			Assert.Equal( 1, wide.Scales.Count );
			Assert.Equal( 1, wide.Scales[0].Needles.Count );
			Assert.Equal( 2, wide.Scales[0].Ticks.Count );
			Assert.Equal( DisplayOrientation.GM_HORIZONTAL, wide._currentOrientation );
			// The needle at 0 stands at x = 0.1 * 400, between Inner and Outer.
			Assert.True( Is( bmp, 41, 50, SystemColors.ControlDark ) );

			var tall = Gauge( 100, 400 );
			bmp = Paint( tall );
			Assert.Equal( DisplayOrientation.GM_VERTICAL, tall._currentOrientation );
			// On the 100 by 400 gauge, value 0 sits 400 - 0.1 * 400 = 360 from the top, and row
			// 358 must show the needle.
			Assert.True( Is( bmp, 50, 358, SystemColors.ControlDark ) );

			// An explicit Orientation overrides the shape on the next paint.
			wide.Orientation = DisplayOrientation.GM_VERTICAL;
			Paint( wide );
			Assert.Equal( DisplayOrientation.GM_VERTICAL, wide._currentOrientation );
		}

		[Fact]
		public void PartsBuiltInCodePaintWhereTheirValuesPutThem()
		{
			foreach ( bool horizontal in new[] { true, false } )
			{
				var gauge = horizontal ? Gauge( 400, 100 ) : Gauge( 100, 400 );
				LinearScale scale = gauge.Scales.Create();
				scale.MaxValue = 100;
				Band band = scale.Bands.Create();
				band.StartValue = 0;
				band.StopValue = 20;
				band.BackColor = Color.Green;
				Needle( scale, 50, Color.Red );
				LinearScale reverse = gauge.Scales.Create();
				reverse.Direction = DisplayDirection.Reverse;
				reverse.Bounds = horizontal ? new RectangleFF( 0.1f, 0.1f, 0.8f, 0.3f ) : new RectangleFF( 0.1f, 0.1f, 0.3f, 0.8f );
				scale.Bounds = horizontal ? new RectangleFF( 0.1f, 0.6f, 0.8f, 0.3f ) : new RectangleFF( 0.6f, 0.1f, 0.3f, 0.8f );
				Needle( reverse, 2, Color.Blue );
				// Every tick style and every needle style is put on the gauge, so painting must
				// cope with all of them together.
				foreach ( TickStyle style in Enum.GetValues( typeof(TickStyle) ) )
					reverse.Ticks.Create().Style = style;
				LinearTick text = scale.Ticks.Create();
				text.LabelType = LabelType.Text;
				text.TextLabel = "low,high";
				foreach ( LinearNeedleStyle style in Enum.GetValues( typeof(LinearNeedleStyle) ) )
					Needle( scale, 90, Color.Black ).Style = style;

				Bitmap bmp = Paint( gauge );
				// Along the scale: 50 of 100 at the middle; 2 of 10 reversed at 0.8; the band 0..20
				// from 0 to 0.2. Across: needle from 0.1 to 0.75, band from 0.35 to 0.55.
				Func<float, float, float, float, Point> at = ( x, y, along, across ) => horizontal
					? new Point( (int)( 400 * ( x + along * 0.8f ) ), (int)( 100 - 100 * ( y + across * 0.3f ) ) )
					: new Point( (int)( 100 * ( x + across * 0.3f ) ), (int)( 400 - 400 * ( y + along * 0.8f ) ) );
				Point p = at( horizontal ? 0.1f : 0.6f, horizontal ? 0.6f : 0.1f, 0.5f, 0.4f );
				Assert.True( Is( bmp, p.X, p.Y, Color.Red ), "needle at 50 " + horizontal );
				p = at( horizontal ? 0.1f : 0.6f, horizontal ? 0.6f : 0.1f, 0.1f, 0.45f );
				Assert.True( Is( bmp, p.X, p.Y, Color.Green ), "band 0..20 " + horizontal );
				p = at( 0.1f, 0.1f, 0.8f, 0.4f );
				Assert.True( Is( bmp, p.X, p.Y, Color.Blue ), "reversed needle at 2 " + horizontal );
			}
		}

		[Fact]
		public void CaptionsBackgroundBorderAndPictureArePainted()
		{
			var gauge = Gauge( 200, 100 );
			gauge.Scales.Create().Bounds = new RectangleFF( 0.5f, 0.5f, 0.4f, 0.4f );
			gauge.BackColor = Color.Yellow;
			gauge.BorderType = BevelTypeEnum.SOLID;
			gauge.BorderWidth = 4;
			gauge.BorderColor = Color.Blue;
			Caption caption = gauge.Captions.Create();
			caption.Text = "MMMM";
			caption.X = 0.25f;
			caption.Y = 0.25f;
			caption.Color = Color.Red;
			Bitmap bmp = Paint( gauge );
			// A border of width 4 covers x = 1, while (20, 20) lies inside it and shows the back
			// colour.
			Assert.True( Is( bmp, 1, 50, Color.Blue ) );
			Assert.True( Is( bmp, 20, 20, Color.Yellow ) );
			bool red = false;
			// Caption X 0.25 and Y 0.25 put the text near x 50 and y 100 - 25 = 75. Scanning x 30
			// to 69 on row 75 for a strongly red pixel allows for anti-aliased glyphs.
			for ( int x = 30; x < 70; x++ )
				red |= bmp.GetPixel( x, 75 ).R > 200 && bmp.GetPixel( x, 75 ).G < 80;
			Assert.True( red, "caption text around (50, 75)" );

			Bitmap picture = new Bitmap( 200, 100 );
			using ( Graphics g = Graphics.FromImage( picture ) )
				g.Clear( Color.Magenta );
			var images = new ImageCollection();
			images.Images.Add( picture );
			gauge.Images = images;
			gauge.BackPicture.ImageIndex = 0;
			// A picture the size of the gauge must cover the back colour at (20, 20).
			Assert.Equal( Color.Magenta.ToArgb(), Paint( gauge ).GetPixel( 20, 20 ).ToArgb() );
		}

		[Fact]
		public void DraggingANeedleSlidesWhileMovingAndChangesOnRelease()
		{
			var gauge = Gauge( 400, 100 );
			LinearNeedle needle = Needle( gauge.Scales.Create(), 0, Color.Red );
			Paint( gauge );
			var log = new System.Collections.Generic.List<string>();
			gauge.Slide += delegate { log.Add( "slide" ); };
			gauge.Change += delegate { log.Add( "change" ); };
			needle.Slide += delegate { log.Add( "needle slide" ); };
			needle.Change += delegate { log.Add( "needle change" ); };

			// The needle at 0 stands at x 40, and moving to 200 gives (200 / 400 - 0.1) / 0.8 * 10
			// = 5.
			Mouse( gauge, "OnMouseDown", 40, 50 );
			Mouse( gauge, "OnMouseMove", 200, 50 );
			Assert.Equal( 5.0, needle.Value, 6 );
			Assert.Contains( "slide", log );
			Assert.Contains( "needle slide", log );
			// Only Slide fires while moving; Change, on both the gauge and the needle, waits for
			// the button's release.
			Assert.DoesNotContain( "change", log );
			Mouse( gauge, "OnMouseUp", 200, 50 );
			Assert.Contains( "change", log );
			Assert.Contains( "needle change", log );

			// After a drag, a needle with MouseControl off is neither dragged nor reported changed.
			needle.MouseControl = false;
			log.Clear();
			Mouse( gauge, "OnMouseDown", 200, 50 );
			Mouse( gauge, "OnMouseMove", 300, 50 );
			Mouse( gauge, "OnMouseUp", 300, 50 );
			Assert.Equal( 5.0, needle.Value, 6 );
			Assert.Empty( log );
		}

		[Fact]
		public void IncrementStyleStepsByLargeStepTowardTheClick()
		{
			var gauge = Gauge( 400, 100 );
			gauge.MouseControlStyle = MouseControlStyle.Increment;
			gauge.LargeStep = 2;
			LinearNeedle needle = Needle( gauge.Scales.Create(), 5, Color.Red );
			Paint( gauge );
			// The needle at 5 is at x 200. A click at 300 lies above it and steps +2 to 7, and one
			// at 60 lies below it and steps back to 5.
			Mouse( gauge, "OnMouseDown", 300, 50 );
			Assert.Equal( 7.0, needle.Value );
			Mouse( gauge, "OnMouseDown", 60, 50 );
			Assert.Equal( 5.0, needle.Value );
		}

		[Fact]
		public void TheWheelMovesTheNeedleByAThirdOfLargeStepANotch()
		{
			var gauge = Gauge( 400, 100 );
			LinearNeedle needle = Needle( gauge.Scales.Create(), 5, Color.Red );
			Paint( gauge );
			int slides = 0;
			gauge.Slide += delegate { slides++; };
			// A delta of 120 is one wheel notch, and the test expects 5 + 1/3 and exactly one
			// Slide.
			Mouse( gauge, "OnMouseWheel", 200, 50, 120 );
			Assert.Equal( 5 + 1 / 3.0, needle.Value, 5 );
			Assert.Equal( 1, slides );
		}

		[Fact]
		public void KeysMoveAKeyboardNeedleAlongItsOrientation()
		{
			foreach ( bool horizontal in new[] { true, false } )
			{
				var gauge = horizontal ? Gauge( 400, 100 ) : Gauge( 100, 400 );
				LinearNeedle needle = Needle( gauge.Scales.Create(), 5, Color.Red );
				needle.KeyboardInput = true;
				Paint( gauge );
				// Home and End go to the scale's ends, 0 and 10, PageDown steps 1 and an arrow
				// 0.1. Only arrows along the scale move it (Left and Right when horizontal, Down
				// and Up when vertical), so the cross arrow leaves 8.9 alone; then the forward
				// arrow and PageUp reach 10.
				Key( gauge, Keys.Home );
				Assert.Equal( 0.0, needle.Value );
				Key( gauge, Keys.End );
				Assert.Equal( 10.0, needle.Value );
				Key( gauge, Keys.PageDown );
				Assert.Equal( 9.0, needle.Value );
				Key( gauge, horizontal ? Keys.Left : Keys.Down );
				Assert.Equal( 8.9, needle.Value, 6 );
				Key( gauge, horizontal ? Keys.Up : Keys.Right );
				Assert.Equal( 8.9, needle.Value, 6 );
				Key( gauge, horizontal ? Keys.Right : Keys.Up );
				Key( gauge, Keys.PageUp );
				Assert.Equal( 10.0, needle.Value, 6 );
			}
		}

		[Fact]
		public void GetNearestNeedlePicksTheClosestAndARangeByItsMiddle()
		{
			var gauge = Gauge( 400, 100 );
			LinearScale scale = gauge.Scales.Create();
			LinearNeedle low = Needle( scale, 1, Color.Red );
			LinearNeedle range = Needle( scale, 0, Color.Blue );
			range.NeedleType = NeedleType.Range;
			range.StartValue = 4;
			range.StopValue = 8;
			Paint( gauge );
			// x = 400 * (0.1 + 0.8 * value / 10): value 2 is nearer the needle at 1, 5 nearer the
			// range's middle at 6 than its start at 4 would suggest.
			Assert.Same( low, gauge.GetNearestNeedle( 104, 50 ) );
			Assert.Same( range, gauge.GetNearestNeedle( 200, 50 ) );
			// 232 maps to 6, the range's middle, so the range wins even though it spans 4 to 8.
			Assert.Same( range, gauge.GetNearestNeedle( 232, 50 ) );
		}

		[Fact]
		public void TheLicenceProviderGrantsNoLicence()
		{
			// The provider returns no licence, so LicenseManager reports the type as not valid.
			Assert.Null( new BaseLicenseProvider().GetLicense( LicenseManager.CurrentContext, typeof(GALDALOR.Instruments.LGauge.LGauge), null, false ) );
			Assert.False( LicenseManager.IsValid( typeof(GALDALOR.Instruments.LGauge.LGauge) ) );
		}
	}
}
