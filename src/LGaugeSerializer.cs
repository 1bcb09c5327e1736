/*
 * Code-generation serializer for LGauge that hands both reading and writing to the serializer the
 * manager gives for LGauge's base type. Deserialize passes the code object straight through.
 * Serialize first clears the control's dirty flag and then writes.
 */
using System.ComponentModel.Design.Serialization;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using GALDALOR.Instruments.Common;

namespace GALDALOR.Instruments.LGauge
{
	public class LGaugeSerializer : CodeDomSerializer
	{
		public override object Deserialize( IDesignerSerializationManager manager, object codeDomObject )
		{
			// The lookup goes by the base type because asking for LGauge would return this class
			// again, as the DesignerSerializer attribute on LGauge names it.
			System.ComponentModel.Design.Serialization.CodeDomSerializer baseSerializer = (System.ComponentModel.Design.Serialization.CodeDomSerializer)manager.GetSerializer( typeof(LGauge).BaseType, typeof( System.ComponentModel.Design.Serialization.CodeDomSerializer ) );
			return baseSerializer.Deserialize( manager, codeDomObject );
		}
		public override object Serialize( IDesignerSerializationManager manager, object value )
		{
			System.ComponentModel.Design.Serialization.CodeDomSerializer baseSerializer = (System.ComponentModel.Design.Serialization.CodeDomSerializer)manager.GetSerializer( typeof(LGauge).BaseType, typeof( System.ComponentModel.Design.Serialization.CodeDomSerializer ) );
			// Don't save developer customizations to the code base...
			((GALDALOR.Instruments.Common.IBaseControl)value).SetDirty( false );	
			return baseSerializer.Serialize( manager, value );
		}
	}
}
