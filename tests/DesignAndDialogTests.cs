/*
 * Drives the settings dialog, the designer and the drop-down type editors the way a user or a
 * design host would. WithDialog runs code inside the modal dialog's own message loop, and Node
 * finds a tree entry by its path of texts. Edit calls a property's UITypeEditor, with
 * EditorService and Context supplying the service and context a property grid would.
 */
using System;
using System.CodeDom;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Instruments.Common;
using GALDALOR.Instruments.LGauge;
using LGaugeExample;
using Xunit;
using static LGauge.Tests.Helpers;

namespace LGauge.Tests
{
	/// <summary>The settings dialog and the design-time parts, run the way a user or a design host runs them.</summary>
	public class DesignAndDialogTests
	{
		/// <summary>Opens DisplaySettings and acts on the dialog from inside its own message loop.</summary>
		private static void WithDialog( GALDALOR.Instruments.LGauge.LGauge gauge, Action<TreeView, Func<string, Button>> act )
		{
			Exception failure = null;
			// A Windows Forms timer ticks on the UI thread, so it keeps firing while
			// DisplaySettings blocks in the modal loop.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				UIConfigDialog dlg = Application.OpenForms.OfType<UIConfigDialog>().FirstOrDefault();
				if ( dlg == null )
					return;
				// Stopping first makes the action run only once, even if it pumps messages itself.
				timer.Stop();
				try
				{
					act( (TreeView)dlg.Controls.Find( "tree", true )[0], name => (Button)dlg.Controls.Find( name, true )[0] );
				}
				catch ( Exception e )
				{
					// The failure is kept and the dialog cancelled so that DisplaySettings
					// returns; the exception is then rethrown, wrapped, on the test's own stack.
					failure = e;
					dlg.DialogResult = DialogResult.Cancel;
				}
			};
			timer.Start();
			gauge.DisplaySettings();
			timer.Dispose();
			if ( failure != null )
				throw new Exception( "in the dialog", failure );
		}

		private static TreeNode Node( TreeView tree, params string[] path )
		{
			TreeNodeCollection nodes = tree.Nodes;
			TreeNode node = null;
			foreach ( string name in path )
			{
				// First throws when a name is missing, so a wrong path fails the test at once.
				node = nodes.Cast<TreeNode>().First( n => n.Text == name );
				nodes = node.Nodes;
			}
			return node;
		}

		[Fact]
		public void SettingsDialogRemovesPastesAndCancelRestores()
		{
			var gauge = Gauge( 400, 100 );
			Form form = new Form();
			form.Controls.Add( gauge );
			LinearScale first = gauge.Scales.Create();
			Needle( first, 3, Color.Red ).Width = 0.05f;
			first.Ticks.Create();
			gauge.Scales.Create();

			WithDialog( gauge, ( tree, button ) =>
			{
				// The copied needle is pasted onto the Ticks node, which must leave the tick count
				// at 1. It is then pasted onto Scale2's Needles, where the copy must carry Width
				// 0.05 and Value 3.
				tree.SelectedNode = Node( tree, "Scales", "Scale1", "Needles", "Needle1" );
				button( "Copy" ).PerformClick();
				tree.SelectedNode = Node( tree, "Scales", "Scale1", "Ticks" );
				button( "Paste" ).PerformClick();
				Assert.Equal( 1, gauge.Scales[0].Ticks.Count );
				tree.SelectedNode = Node( tree, "Scales", "Scale2", "Needles" );
				button( "Paste" ).PerformClick();
				Assert.Equal( 0.05f, gauge.Scales[1].Needles[0].Width );
				Assert.Equal( 3.0, gauge.Scales[1].Needles[0].Value );
				tree.SelectedNode = Node( tree, "Scales", "Scale1" );
				button( "Remove" ).PerformClick();
				Assert.Equal( 1, gauge.Scales.Count );
				Assert.Null( Node( tree, "Scales" ).Nodes.Cast<TreeNode>().FirstOrDefault( n => n.Text == "Scale1" ) );
				// Orientation is changed directly on the gauge while the dialog is open; Cancel
				// must undo that too and return it to GM_AUTO.
				gauge.Orientation = DisplayOrientation.GM_VERTICAL;
				button( "Cancel" ).PerformClick();
			} );

			Assert.Equal( 2, gauge.Scales.Count );
			Assert.Equal( 1, gauge.Scales[0].Needles.Count );
			Assert.Equal( 0, gauge.Scales[1].Needles.Count );
			Assert.Equal( 3.0, gauge.Scales[0].Needles[0].Value );
			Assert.Equal( DisplayOrientation.GM_AUTO, gauge.Orientation );

			// A shown gauge emptied in the dialog stays empty, and a later Cancel restores no scale.
			Paint( gauge );
			WithDialog( gauge, ( tree, button ) =>
			{
				foreach ( string name in new[] { "Scale1", "Scale2" } )
				{
					tree.SelectedNode = Node( tree, "Scales", name );
					button( "Remove" ).PerformClick();
				}
				button( "OK" ).PerformClick();
			} );
			Paint( gauge );
			Assert.Empty( gauge.Scales );
			WithDialog( gauge, ( tree, button ) => button( "Cancel" ).PerformClick() );
			Assert.Empty( gauge.Scales );
		}

		[Fact]
		public void DesignerListsThePartsUnlessDraggingAndSerializersWriteHiddenValues()
		{
			DesignSurface surface = DesignerHost.CreateSurface();
			var gauge = DesignerHost.AddGauge( (IDesignerHost)surface.GetService( typeof(IDesignerHost) ) );
			LinearScale scale = gauge.Scales[0];
			ComponentDesigner designer = DesignerHost.CreateDesigner( gauge );
			// The designer must list the caption, then the scale followed by its needle, band and
			// tick.
			Assert.Equal( new object[] { gauge.Captions[0], scale, scale.Needles[0], scale.Bands[0], scale.Ticks[0] }, designer.AssociatedComponents.Cast<object>() );
			// While a drag is reported the list must be empty, and afterwards it must come back
			// with all five parts.
			DesignerHost.Drag( designer, true );
			Assert.Empty( designer.AssociatedComponents );
			DesignerHost.Drag( designer, false );
			Assert.Equal( 5, designer.AssociatedComponents.Count );

			// Replaying the needle's statements in the order written gives back its values,
			// the negative Value included.
			CodeStatementCollection code = DesignerHost.Serialize( surface, scale.Needles[0] );
			var copy = new LinearNeedle();
			var written = new ArrayList();
			// Only assignments of primitive values are replayed, each set on a fresh LinearNeedle
			// through TypeDescriptor, with the names kept in the order written.
			foreach ( CodeAssignStatement s in code.OfType<CodeAssignStatement>() )
			{
				var property = s.Left as CodePropertyReferenceExpression;
				var value = s.Right as CodePrimitiveExpression;
				if ( property == null || value == null )
					continue;
				written.Add( property.PropertyName );
				TypeDescriptor.GetProperties( copy )[property.PropertyName].SetValue( copy, value.Value );
			}
			// The four names must be a subset of what was written, so each must be serialized.
			Assert.Subset( new HashSet( written ), new HashSet( new[] { "Inner", "Outer", "Value", "Width" } ) );
			// An IsValueNegative assignment, if written, must come before Value; the replayed copy
			// must then hold -7.5.
			Assert.True( written.IndexOf( "IsValueNegative" ) < written.IndexOf( "Value" ) );
			Assert.Equal( -7.5, copy.Value );
			Assert.Equal( 0.2f, copy.Inner );

			Func<object, string[]> names = part => DesignerHost.Serialize( surface, part ).OfType<CodeAssignStatement>()
				.Select( s => s.Left as CodePropertyReferenceExpression ).Where( p => p != null ).Select( p => p.PropertyName ).ToArray();
			Assert.Subset( new HashSet( names( scale.Bands[0] ) ), new HashSet( new[] { "Inner", "Outer", "StartValue", "StopValue" } ) );
			Assert.Subset( new HashSet( names( scale.Ticks[0] ) ), new HashSet( new[] { "Inner", "StartValue", "Width" } ) );
			// Each part is added to its collection.
			Func<object, string[]> adds = part => DesignerHost.Serialize( surface, part ).OfType<CodeExpressionStatement>()
				.Select( s => s.Expression as CodeMethodInvokeExpression ).Where( m => m != null && m.Method.MethodName == "Add" )
				.Select( m => ((CodePropertyReferenceExpression)m.Method.TargetObject).PropertyName ).ToArray();
			// A gauge must add Captions and then Scales; a scale adds Ticks, Bands and then
			// Needles.
			Assert.Equal( new[] { "Captions", "Scales" }, adds( gauge ) );
			Assert.Equal( new[] { "Ticks", "Bands", "Needles" }, adds( scale ) );
			// Forcing a collection and waiting makes pending finalizers of the design surface's
			// objects run inside this test.
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}

		[Fact]
		public void DropDownEditorsSetTheImageAndTheBoundsFromWhatIsPicked()
		{
			var gauge = Gauge( 200, 100 );
			gauge.Images = new ImageCollection();
			gauge.Images.Images.Add( new Bitmap( 4, 4 ) );
			gauge.Images.Images.Add( new Bitmap( 4, 4 ) );
			// Selecting row 2 of the list picks image 1, because row 0 is "(none)".
			var service = new EditorService( control => ( (ListBox)control ).SelectedIndex = 2 );
			// The editor must return the same BackPicture object, changed in place.
			Assert.Same( gauge.BackPicture, Edit( gauge, "BackPicture", service ) );
			Assert.Equal( 1, gauge.BackPicture.ImageIndex );

			// The area has the value 0 at its bottom, as the gauge's unit square has.
			LinearScale scale = gauge.Scales.Create();
			service = new EditorService( control =>
			{
				Mouse( control, "OnMouseDown", 16, 144 );
				Mouse( control, "OnMouseMove", 80, 48 );
			} );
			// A drag from (16, 144) to (80, 48) in the editor's control must give X 0.1, Y 0.1,
			// width 0.4 and height 0.6; the lower mouse point sets Y.
			var bounds = (RectangleFF)Edit( scale, "Bounds", service );
			Assert.Equal( new RectangleF( 0.1f, 0.1f, 0.4f, 0.6f ).ToString(), ( (RectangleF)bounds ).ToString() );
		}

		private static object Edit( object instance, string property, EditorService service )
		{
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties( instance )[property];
			var editor = (System.Drawing.Design.UITypeEditor)descriptor.GetEditor( typeof(System.Drawing.Design.UITypeEditor) );
			// The context carries the instance, which editors such as IconDropDownParent read as
			// the owner, and the service is passed as the provider.
			return editor.EditValue( new Context( instance, descriptor ), service, descriptor.GetValue( instance ) );
		}

		/// <summary>A property grid's drop-down service: the user's pick is made on the control it is handed.</summary>
		private class EditorService : System.Windows.Forms.Design.IWindowsFormsEditorService, IServiceProvider
		{
			private Action<Control> _pick;
			public EditorService( Action<Control> pick ) { _pick = pick; }
			/// <summary>
			/// Every service request gets this object back, so the editor finds its drop-down
			/// service whatever type it asks for.
			/// </summary>
			public object GetService( Type type ) { return this; }
			/// <summary>
			/// Runs the pick at once on the control and returns, so the editor reads the choice
			/// straight after this call.
			/// </summary>
			public void DropDownControl( Control control ) { _pick( control ); }
			public void CloseDropDown() { }
			public DialogResult ShowDialog( Form dialog ) { return DialogResult.Cancel; }
		}

		private class Context : ITypeDescriptorContext
		{
			public Context( object instance, PropertyDescriptor descriptor ) { Instance = instance; PropertyDescriptor = descriptor; }
			public object Instance { get; private set; }
			public PropertyDescriptor PropertyDescriptor { get; private set; }
			public IContainer Container { get { return null; } }
			public bool OnComponentChanging() { return true; }
			public void OnComponentChanged() { }
			public object GetService( Type type ) { return null; }
		}

		private class HashSet : System.Collections.Generic.HashSet<string>
		{
			/// <summary>
			/// Turns the untyped ArrayList and arrays into sets of strings for Assert.Subset.
			/// </summary>
			public HashSet( IEnumerable items ) : base( items.Cast<string>() ) { }
		}
	}
}
