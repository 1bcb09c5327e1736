/*
 * Checks the rules that user-facing behaviour rests on: clipping and snapping of needle values,
 * and range spans. It also covers automatic tick steps, value-to-position mapping on linear,
 * reversed and log scales, XML persistence, collection lookup, and parts made before their scale
 * joins a gauge. The default scale runs from 0 to 10 over 0.1 to 0.9 of the length.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Xml;
using GALDALOR.Instruments.Common;
using GALDALOR.Instruments.LGauge;
using Xunit;
using static LGauge.Tests.Helpers;
using TickStyle = GALDALOR.Instruments.Common.TickStyle;

namespace LGauge.Tests
{
	/// <summary>The rules the jobs rest on.</summary>
	public class RuleTests
	{
		[Fact]
		public void NeedleValueIsClippedToTheScaleAndSnapsWithBankersRounding()
		{
			var gauge = Gauge( 400, 100 );
			LinearNeedle needle = Needle( gauge.Scales.Create(), 0, Color.Red );
			// With Clip on, the default scale's 0 to 10 bounds the value: 15 becomes 10 and -3
			// becomes 0.
			needle.Value = 15;
			Assert.Equal( 10.0, needle.Value );
			needle.Value = -3;
			Assert.Equal( 0.0, needle.Value );
			needle.Clip = false;
			needle.Value = 15;
			Assert.Equal( 15.0, needle.Value );
			// Turning Clip back on re-clips the stored 15 to 10 without a new assignment.
			needle.Clip = true;
			Assert.Equal( 10.0, needle.Value );

			needle.Snap = true;
			needle.SnapIncrement = 1;
			// Snapping rounds halves to the even neighbour: 2.5 goes to 2 and 3.5 to 4.
			needle.Value = 2.5;
			Assert.Equal( 2.0, needle.Value );
			needle.Value = 3.5;
			Assert.Equal( 4.0, needle.Value );
		}

		[Fact]
		public void RangeNeedleKeepsItsSpanRecentredAndClipped()
		{
			var gauge = Gauge( 400, 100 );
			LinearNeedle range = gauge.Scales.Create().Needles.Create();
			range.NeedleType = NeedleType.Range;
			range.StartValue = 2;
			range.StopValue = 6;
			range.Value = 5;
			// The span 2 to 6 is 4 wide, and Value 5 recentres it to 3 to 7.
			Assert.Equal( new[] { 3.0, 7.0, 5.0 }, new[] { range.StartValue, range.StopValue, range.Value } );
			// Pushed past the end, the span stays 4 wide against MaxValue 10.
			range.Value = 10;
			Assert.Equal( new[] { 6.0, 10.0, 8.0 }, new[] { range.StartValue, range.StopValue, range.Value } );
		}

		[Fact]
		public void AutoTickPicksOneTwoOrFiveStepsFewerThanAutoCount()
		{
			var gauge = Gauge( 400, 100 );
			LinearScale scale = gauge.Scales.Create();
			scale.MaxValue = 100;
			LinearTick tick = scale.Ticks.Create();
			LinearTick sub = scale.Ticks.Create();
			sub.AutoSubCount = 1;
			scale.MinValue = -7;
			LinearScale narrow = gauge.Scales.Create();
			narrow.MaxValue = 0.3;
			LinearTick small = narrow.Ticks.Create();
			// Paint runs the automatic tick calculation, so Delta, start and stop are read after
			// it.
			Paint( gauge );
			// 0 to 100 gives steps of 20, one sub-division halves that to 10, and 0 to 0.3 gives
			// 0.05.
			Assert.Equal( new[] { 20f, 10f, 0.05f }, new[] { tick.Delta, sub.Delta, small.Delta } );
			// The ticks start at the first multiple at or above the minimum and stop at the maximum.
			Assert.Equal( new[] { 0.0, 100.0, 0.0 }, new[] { tick.StartValue, tick.StopValue, small.StartValue } );
		}

		[Fact]
		public void PositionsFollowTheLogarithmAndGetValueFromPointInvertsGetPosition()
		{
			var gauge = Gauge( 400, 100 );
			LinearScale log = gauge.Scales.Create();
			log.LogScale = true;
			log.MinValue = 1;
			log.MaxValue = 1000;
			LinearScale linear = gauge.Scales.Create();
			linear.Direction = DisplayDirection.Reverse;
			Paint( gauge );
			IScale l = log, r = linear;
			// On a 1 to 1000 log scale, log10(10) / log10(1000) = 1/3 and 100 gives 2/3; the point
			// at that fraction maps back to 100.
			Assert.Equal( 1 / 3.0, l.GetPosition( 10 ), 5 );
			Assert.Equal( 2 / 3.0, l.GetPosition( 100 ), 5 );
			Assert.Equal( 100, l.GetValueFromPoint( new PointF( 400 * ( 0.1f + 0.8f * 2 / 3f ), 0 ) ), 2 );
			// Reversed, 2.5 of 10 lies 0.25 from the far end, so its position is 0.75.
			Assert.Equal( 0.75f, r.GetPosition( 2.5 ), 5 );
			// 0.025 of a value is one pixel here; the inverse skips that quantizing.
			Assert.Equal( 2.5, r.GetValueFromPoint( new PointF( 400 * ( 0.1f + 0.8f * 0.75f ), 0 ) ), 1 );

			var tall = Gauge( 100, 400 );
			LinearScale up = tall.Scales.Create();
			// Scales above the middle: mouse Y runs down, Bounds.Y up.
			LinearScale high = tall.Scales.Create(), highReverse = tall.Scales.Create();
			high.Bounds = highReverse.Bounds = new RectangleFF( 0.2f, 0.3f, 0.6f, 0.6f );
			highReverse.Direction = DisplayDirection.Reverse;
			Paint( tall );
			// Mouse Y 400 - 400 * (0.1 + 0.8 * 0.75) = 120 is three quarters up the default scale,
			// which is value 7.5; the reversed high scale reads 7.5 a quarter of the way up.
			Assert.Equal( 7.5, ((IScale)up).GetValueFromPoint( new PointF( 0, 400 - 400 * ( 0.1f + 0.8f * 0.75f ) ) ), 1 );
			Assert.Equal( 7.5, ((IScale)high).GetValueFromPoint( new PointF( 0, 400 - 400 * ( 0.3f + 0.6f * 0.75f ) ) ), 1 );
			Assert.Equal( 7.5, ((IScale)highReverse).GetValueFromPoint( new PointF( 0, 400 - 400 * ( 0.3f + 0.6f * 0.25f ) ) ), 1 );

			// A vertical log scale draws its mark at 10 a third of the way up, not at its bottom.
			LinearScale decades = tall.Scales.Create();
			decades.LogScale = true;
			decades.MinValue = 1;
			decades.MaxValue = 1000;
			LinearTick ten = decades.Ticks.Create();
			ten.AutoTick = false;
			ten.StartValue = ten.StopValue = 10;
			ten.BackColor = Color.Red;
			// The test expects red in column 42 at row 400 - 400 * (0.1 + 0.8 / 3), about 253,
			// which is a third of the way up.
			Assert.True( Is( Paint( tall ), 42, (int)( 400 - 400 * ( 0.1f + 0.8f / 3 ) ), Color.Red ) );
		}

		private static XmlElement Write( GALDALOR.Instruments.LGauge.LGauge gauge )
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement( "LGauge" );
			doc.AppendChild( root );
			// WriteXML is non-public, so it is found by reflection and handed an XMLPersist over
			// the root element.
			typeof(GALDALOR.Instruments.LGauge.LGauge).GetMethod( "WriteXML", BindingFlags.Instance | BindingFlags.NonPublic ).Invoke( gauge, new object[] { new XMLPersist( root ) } );
			return root;
		}

		[Fact]
		public void XmlRoundTripKeepsNonDefaultValuesAndWritesNoDefaults()
		{
			var gauge = Gauge( 400, 100 );
			LinearScale first = gauge.Scales.Create();
			first.MinValue = -5;
			first.LogScale = false;
			first.Bounds = new RectangleFF( 0.1f, 0.5f, 0.8f, 0.4f );
			LinearNeedle needle = Needle( first, -2.5, Color.Red );
			needle.Style = LinearNeedleStyle.Dial;
			needle.KeyboardInput = true;
			needle.SnapIncrement = 0.5;
			needle.Snap = true;
			Band band = first.Bands.Create();
			band.BackColor = Color.Green;
			LinearTick tick = first.Ticks.Create();
			tick.Style = TickStyle.Circle;
			tick.TextLabel = "a,b";
			tick.Font = new Font( "Arial", 7, FontStyle.Bold );
			tick.TextRendering = System.Drawing.Text.TextRenderingHint.AntiAlias;
			LinearScale second = gauge.Scales.Create();
			second.Direction = DisplayDirection.Reverse;
			LinearNeedle range = second.Needles.Create();
			range.NeedleType = NeedleType.Range;
			range.StopValue = 4;
			gauge.Captions.Create().Text = "Title";

			XmlElement xml = Write( gauge );
			// Renaming the second scale in the XML checks that ReadXML takes names from the XML,
			// so the lookup by "Tank" must find that scale.
			xml.SelectSingleNode( "Scales/Item[2]/Name" ).InnerText = "Tank";
			XmlElement defaults = (XmlElement)xml.SelectSingleNode( "Scales/Item[2]" );
			string names = "";
			foreach ( XmlNode n in defaults.ChildNodes )
				names += n.Name + " ";
			// The second scale differs from its defaults only in Direction, so nothing beyond its
			// Name and part collections may be written; the first band's default Inner must be
			// absent too.
			Assert.Equal( "Name Direction Needles Ticks Bands ", names );
			Assert.Null( xml.SelectSingleNode( "Scales/Item[1]/Bands/Item/Inner" ) );

			var copy = Gauge( 400, 100 );
			typeof(GALDALOR.Instruments.LGauge.LGauge).GetMethod( "ReadXML", BindingFlags.Instance | BindingFlags.NonPublic ).Invoke( copy, new object[] { new XMLPersist( xml ) } );
			LinearScale s = copy.Scales[0];
			Assert.Equal( -5.0, s.MinValue );
			Assert.Equal( 0.5f, s.Bounds.Y );
			Assert.Equal( -2.5, s.Needles[0].Value );
			Assert.Equal( LinearNeedleStyle.Dial, s.Needles[0].Style );
			Assert.True( s.Needles[0].Snap );
			Assert.Equal( 0.5, s.Needles[0].SnapIncrement );
			Assert.Equal( Color.Green, ((Shape)s.Bands[0]).BackColor );
			Assert.Equal( "a,b", s.Ticks[0].TextLabel );
			Assert.Equal( 7f, s.Ticks[0].Font.Size );
			Assert.Equal( 4.0, copy.Scales[1].Needles[0].StopValue );
			// The range written with StopValue 4 must read back with Value 2, its middle.
			Assert.Equal( 2.0, copy.Scales[1].Needles[0].Value );
			Assert.Same( copy.Scales[1], copy.Scales["Tank"] );
			Assert.Equal( System.Drawing.Text.TextRenderingHint.AntiAlias, s.Ticks[0].TextRendering );
			Assert.Equal( "Title", copy.Captions[0].Text );
		}

		[Fact]
		public void FindTakesANamePositionOrTheObject()
		{
			LinearScale scale = Gauge( 400, 100 ).Scales.Create();
			LinearNeedle one = scale.Needles.Create();
			LinearNeedle two = scale.Needles.Create();
			// Needles are named Needle1, Needle2 in creation order; lookup works by name, by
			// position or by the object, and each gives null for a miss.
			Assert.Same( two, scale.Needles["Needle2"] );
			Assert.Same( one, scale.Needles[0] );
			Assert.Same( two, scale.Needles[two] );
			Assert.Null( scale.Needles["Needle3"] );
			Assert.Null( scale.Needles[2] );
			Assert.Null( scale.Needles[new LinearNeedle()] );
		}

		[Fact]
		public void PartsMadeOnAScaleBeforeItJoinsAGaugePaintWithTheGauge()
		{
			var gauge = Gauge( 400, 100 );
			var scale = new LinearScale();
			scale.Ticks.Create();
			Band band = scale.Bands.Create();
			band.BackColor = Color.Green;
			LinearNeedle needle = Needle( scale, 5, Color.Red );
			// The parts are created while the scale belongs to no gauge. After Add they must
			// paint: the needle at 5 at x 200, and green at x 300, which is value 8.125.
			gauge.Scales.Add( scale );
			Bitmap bmp = Paint( gauge );
			Assert.True( Is( bmp, 200, 50, Color.Red ) );
			Assert.True( Is( bmp, 300, 50, Color.Green ) );
		}
	}
}
