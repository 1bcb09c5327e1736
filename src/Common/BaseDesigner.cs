using System.Windows.Forms.Design;

namespace GALDALOR.Instruments.Common
{
	/// <summary>The designer of the instrument controls: a ControlDesigner that LGaugeDesigner builds on.</summary>
	public class BaseDesigner : ControlDesigner
	{
	}
}
