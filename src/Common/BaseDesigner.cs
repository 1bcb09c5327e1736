using System;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace GALDALOR.Instruments.Common
{
	/// <summary>The designer of the instrument controls: a ControlDesigner whose "Settings..." verb opens the control's configuration dialog.</summary>
	public class BaseDesigner : ControlDesigner
	{
		private DesignerVerbCollection _verbs;

		/// <summary>The "Settings..." verb.</summary>
		public override DesignerVerbCollection Verbs
		{
			get
			{
				if ( _verbs == null )
					_verbs = new DesignerVerbCollection( new DesignerVerb[] { new DesignerVerb( "Settings...", new EventHandler( OnSettings ) ) } );
				return _verbs;
			}
		}

		private void OnSettings( object sender, EventArgs e )
		{
			((BaseControl)Control).DisplaySettings();
		}
	}
}
