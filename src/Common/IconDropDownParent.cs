/*
 * A property-grid drop-down editor for choosing which image of the owning control's
 * ImageCollection an ImageWrapper shows. EditValue builds an owner-drawn ListBox in which row 0 is
 * "(none)" and row i+1 is image i. It shows the list through the editor service, then writes the
 * chosen row minus one back into the wrapper in place.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace GALDALOR.Instruments.Common
{
	/// <summary>Picks which image of the control's ImageCollection an ImageWrapper shows, from a drop-down list of the images.</summary>
	public class IconDropDownParent : UITypeEditor
	{
		/// <summary>A drop-down.</summary>
		public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
		{
			return UITypeEditorEditStyle.DropDown;
		}

		/// <summary>Lists "(none)" and the images; the pick sets the wrapper's ImageIndex.</summary>
		public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object value )
		{
			IWindowsFormsEditorService service = provider == null ? null : (IWindowsFormsEditorService)provider.GetService( typeof(IWindowsFormsEditorService) );
			ImageWrapper wrapper = value as ImageWrapper;
			IUsesImages owner = context == null ? null : context.Instance as IUsesImages;
			// Without a drop-down service, a wrapper, or an owner that has images, the value is
			// handed back unchanged.
			if ( service == null || wrapper == null || owner == null || owner.Images == null )
				return value;
			using ( ListBox list = new ListBox() )
			{
				list.DrawMode = DrawMode.OwnerDrawFixed;
				list.ItemHeight = 36;
				list.Items.Add( "(none)" );
				foreach ( Image image in owner.Images.Images )
					list.Items.Add( image );
				// The row is ImageIndex + 1, clamped to the last row: ImageIndex -1 selects
				// "(none)", and ImageIndex 5 with two images selects row 2.
				list.SelectedIndex = Math.Min( wrapper.ImageIndex + 1, list.Items.Count - 1 );
				list.DrawItem += delegate( object sender, DrawItemEventArgs e )
				{
					e.DrawBackground();
					Image image = list.Items[e.Index] as Image;
					if ( image != null )
						e.Graphics.DrawImage( image, e.Bounds.X + 2, e.Bounds.Y + 2, e.Bounds.Height - 4, e.Bounds.Height - 4 );
					TextRenderer.DrawText( e.Graphics, image == null ? "(none)" : "Image " + ( e.Index - 1 ), e.Font, new Point( e.Bounds.X + e.Bounds.Height + 4, e.Bounds.Y + 10 ), e.ForeColor );
				};
				list.Click += delegate { service.CloseDropDown(); };
				// DropDownControl returns once the drop-down closes, which the Click handler
				// brings about.
				service.DropDownControl( list );
				// Only a changed pick is written, and the wrapper is edited in place, so the same
				// object is returned.
				if ( list.SelectedIndex >= 0 && list.SelectedIndex - 1 != wrapper.ImageIndex )
					wrapper.ImageIndex = list.SelectedIndex - 1;
			}
			return value;
		}
	}
}
