/*
 * Helpers that make a sized gauge, render a control to a bitmap without showing it, and compare
 * pixels. They also invoke a control's protected input handlers through reflection with
 * left-button mouse or key arguments, and add a coloured needle to a scale.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using GALDALOR.Instruments.LGauge;

namespace LGauge.Tests
{
	/// <summary>Paints a gauge and calls its own input handlers, as Windows Forms does.</summary>
	internal static class Helpers
	{
		/// <summary>
		/// The type is written in full because, inside LGauge.Tests, the name LGauge resolves to
		/// the namespace.
		/// </summary>
		public static GALDALOR.Instruments.LGauge.LGauge Gauge( int width, int height )
		{
			GALDALOR.Instruments.LGauge.LGauge gauge = new GALDALOR.Instruments.LGauge.LGauge();
			gauge.Size = new Size( width, height );
			return gauge;
		}

		public static Bitmap Paint( Control control )
		{
			Bitmap bmp = new Bitmap( control.Width, control.Height );
			control.DrawToBitmap( bmp, new Rectangle( 0, 0, control.Width, control.Height ) );
			return bmp;
		}

		public static bool Is( Bitmap bmp, int x, int y, Color color )
		{
			// Comparing ToArgb ignores whether a Color is named, so Color.Red matches a pixel read
			// back as 255, 255, 0, 0.
			return bmp.GetPixel( x, y ).ToArgb() == color.ToArgb();
		}

		public static void Call( Control control, string handler, EventArgs e )
		{
			// The handler is looked up on Control by name and exact argument type; invoking it
			// still runs the gauge's override.
			typeof(Control).GetMethod( handler, BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { e.GetType() }, null ).Invoke( control, new object[] { e } );
		}

		public static void Mouse( Control control, string handler, int x, int y, int delta = 0 )
		{
			Call( control, handler, new MouseEventArgs( MouseButtons.Left, 1, x, y, delta ) );
		}

		public static void Key( Control control, Keys key )
		{
			Call( control, "OnKeyDown", new KeyEventArgs( key ) );
		}

		public static LinearNeedle Needle( LinearScale scale, double value, Color color )
		{
			LinearNeedle needle = scale.Needles.Create();
			needle.BackColor = color;
			needle.Value = value;
			return needle;
		}
	}
}
