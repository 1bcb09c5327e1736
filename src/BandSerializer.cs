/*
 * Generates designer code for a Band by running the serializer registered for Band's base type,
 * then appending assignments for Inner, Outer, StartValue and StopValue, which Band marks hidden
 * from designer serialization. Reading code back is handed wholly to that base-type serializer.
 */
using System.Windows.Forms;
using GALDALOR.Instruments.Common;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using Microsoft.CSharp;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.ComponentModel;

namespace GALDALOR.Instruments.LGauge
{
	public class BandSerializer : CodeDomSerializer
	{
		public override object Deserialize(IDesignerSerializationManager manager, object codeDomObject)
		{
			// Asking for the serializer of the base type, not of Band, keeps the manager from
			// returning this class again for the same object.
			CodeDomSerializer ser = (CodeDomSerializer)manager.GetSerializer(typeof(Band).BaseType, typeof(CodeDomSerializer));
			return ser.Deserialize(manager, codeDomObject);
		}

		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			CodeDomSerializer basetypeSerializer = (CodeDomSerializer)manager.GetSerializer(typeof (Band).BaseType, typeof (CodeDomSerializer));
			object codeObject = basetypeSerializer.Serialize(manager, value);

			// Only a statement collection can take the extra assignments; any other result is
			// returned as the base serializer produced it.
			if (codeObject is CodeStatementCollection)
			{
				CodeStatementCollection statements = (CodeStatementCollection)codeObject;
                PropertyDescriptorCollection props = TypeDescriptor.GetProperties(value);

				this.SerializeProperty(manager, statements, value, props.Find("Inner", true));
				this.SerializeProperty(manager, statements, value, props.Find("Outer", true));
				this.SerializeProperty(manager, statements, value, props.Find("StartValue", true));
				this.SerializeProperty(manager, statements, value, props.Find("StopValue", true));
			}

			return codeObject;
		}	
	}
}
