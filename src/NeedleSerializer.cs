/*
 * Generates designer code for a LinearNeedle by running the serializer registered for its base
 * type, then appending assignments for the six size and value properties that LinearNeedle marks
 * hidden from designer serialization. Reading code back is handed wholly to that base-type
 * serializer.
 */
using System.Windows.Forms;
using GALDALOR.Instruments.Common;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using Microsoft.CSharp;
using System.CodeDom;
using System.CodeDom.Compiler;

namespace GALDALOR.Instruments.LGauge
{
	public class NeedleSerializer : CodeDomSerializer
	{
		public override object Deserialize(IDesignerSerializationManager manager, object codeDomObject)
		{
			// Requesting the serializer of the base type, not of LinearNeedle, keeps the manager
			// from returning this class again.
			CodeDomSerializer ser = (CodeDomSerializer)manager.GetSerializer(typeof(LinearNeedle).BaseType, typeof(CodeDomSerializer));
			return ser.Deserialize(manager, codeDomObject);
		}

		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			CodeDomSerializer basetypeSerializer = (CodeDomSerializer)manager.GetSerializer(typeof (LinearNeedle).BaseType, typeof (CodeDomSerializer));
			object codeObject = basetypeSerializer.Serialize(manager, value);
            if (codeObject is CodeStatementCollection)
            {
                CodeStatementCollection statements = (CodeStatementCollection)codeObject;
                PropertyDescriptorCollection props = TypeDescriptor.GetProperties(value);

                this.SerializeProperty(manager, statements, value, props.Find("Inner", true));
                this.SerializeProperty(manager, statements, value, props.Find("Outer", true));
                // The emitted assignments run in this order when the designer code is loaded; in
                // Range mode the StartValue and StopValue setters that follow recompute Value as
                // their midpoint.
                this.SerializeProperty(manager, statements, value, props.Find("Value", true));
                this.SerializeProperty(manager, statements, value, props.Find("StartValue", true));
                this.SerializeProperty(manager, statements, value, props.Find("StopValue", true));
                this.SerializeProperty(manager, statements, value, props.Find("Width", true));
            }

            return codeObject;
		}
	}
}
