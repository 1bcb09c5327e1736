/*
 * Designer for LGauge that adds the gauge's captions to the components it associates with the
 * gauge. It also adds each scale along with that scale's needles, bands and ticks. While a
 * designer drag is in progress, only the base components are returned.
 */
using System.Collections;
using System.ComponentModel;

namespace GALDALOR.Instruments.LGauge
{
	internal class LGaugeDesigner : GALDALOR.Instruments.Common.BaseDesigner
	{
		public LGaugeDesigner() {}

		private bool _dragging;

		protected override void OnMouseDragBegin( int x, int y )
		{
			base.OnMouseDragBegin (x, y);
			_dragging = true;
		}

		protected override void OnMouseDragEnd( bool cancel )
		{
			base.OnMouseDragEnd (cancel);
			_dragging = false;
		}

		public override System.Collections.ICollection AssociatedComponents
		{
			get
			{
				ArrayList arrList = new ArrayList( base.AssociatedComponents );
				// The drag flag is set in OnMouseDragBegin and cleared in OnMouseDragEnd, so the
				// child objects are left out only between those two calls.
				if ( _dragging == false )
				{
					foreach( GALDALOR.Instruments.Common.Caption capt in ((LGauge)base.Component).Captions )
					{
						arrList.Add( capt );
					}

					foreach ( LinearScale scale in ((LGauge)base.Component).Scales )
					{
						arrList.Add( scale );
						foreach( LinearNeedle needle in scale.Needles )
						{
							arrList.Add( needle );
						}

						foreach( Band band in scale.Bands )
						{
							arrList.Add( band );
						}

						foreach( LinearTick tick in scale.Ticks )
						{
							arrList.Add( tick );
						}
					}
				}
				return arrList;
			}
		}
	}
}
