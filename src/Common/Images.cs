using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace GALDALOR.Instruments.Common
{
	/// <summary>A component holding the images that controls using it (IUsesImages) can show.</summary>
	[ToolboxItem(true)]
	public class ImageCollection : Component
	{
		private List<Image> _images = new List<Image>();

		/// <summary>Creates an empty collection.</summary>
		public ImageCollection()
		{
		}

		/// <summary>Creates an empty collection in a designer's container.</summary>
		public ImageCollection( IContainer container )
		{
			container.Add( this );
		}

		/// <summary>The images, by position.</summary>
		[Description("The images, by position."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public List<Image> Images
		{
			get { return _images; }
		}
	}

	/// <summary>Which image of its control's ImageCollection a part shows.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ImageWrapper
	{
		private IBaseControl _control;
		private int _imageIndex = -1;

		/// <summary>Creates a wrapper showing no image.</summary>
		public ImageWrapper( IBaseControl control )
		{
			_control = control;
		}

		/// <summary>The position of the image in the control's ImageCollection; -1 for none.</summary>
		[DefaultValue(-1), Description("The position of the image in the control's ImageCollection; -1 for none.")]
		public int ImageIndex
		{
			get { return _imageIndex; }
			set
			{
				_imageIndex = value;
				_control.StaticUpdate();
			}
		}

		/// <summary>The image shown, or null when the index finds none.</summary>
		[Browsable(false)]
		public Image Image
		{
			get
			{
				IUsesImages owner = _control as IUsesImages;
				if ( owner == null || owner.Images == null || _imageIndex < 0 || _imageIndex >= owner.Images.Images.Count )
					return null;
				return owner.Images.Images[_imageIndex];
			}
		}

		/// <summary>What the property grid shows.</summary>
		public override string ToString()
		{
			return _imageIndex < 0 ? "(none)" : "Image " + _imageIndex;
		}
	}
}
