using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// A part of a control that lives in a BaseCollection: it knows its control and collection,
	/// paints itself, keeps its settings in XML and shows itself in the configuration dialog.
	/// </summary>
	public abstract class BaseCollectionObject : Component, IBaseObject, IBaseCollectionObject
	{
		#region member variables

		/// <summary>The control the object paints on; null until its collection has one.</summary>
		protected IBaseControl _control;
		/// <summary>The collection holding the object.</summary>
		protected BaseCollection _collection;
		/// <summary>The object's name in its collection, given when it is added.</summary>
		protected string _name;
		/// <summary>The configuration dialog showing this object, while it is open.</summary>
		protected UIConfigDialog _dialog;
		/// <summary>This object's node in the dialog's tree.</summary>
		protected TreeNode _treeNode;

		#endregion

		#region Overridables

		/// <summary>Binds the object to its control and collection and names it when it has no name yet.</summary>
		protected virtual void Initialize( IBaseControl basecontrol, BaseCollection collection )
		{
			_control = basecontrol;
			_collection = collection;
			if ( _name == null )
				_name = collection.NewChildName();
		}

		/// <summary>Binds the object to a control after it was added without one.</summary>
		protected virtual void SetControl( IBaseControl control )
		{
			_control = control;
		}

		/// <summary>Writes the object's settings.</summary>
		protected abstract void WriteXML( XMLPersist info );

		/// <summary>Reads the object's settings back.</summary>
		protected abstract void ReadXML( XMLPersist info );

		/// <summary>Paints the object under the transform the caller has set.</summary>
		protected abstract void OnPaint( Graphics g );

		/// <summary>Takes the object's node out of the dialog's tree and the object out of the designer's container.</summary>
		/// <returns>False: the object is still in its collection.</returns>
		protected virtual bool TreeRemove()
		{
			if ( _treeNode != null && _treeNode.TreeView != null )
				_treeNode.Remove();
			_treeNode = null;
			if ( Site != null )
				Site.Container.Remove( this );
			return false;
		}

		/// <summary>Remembers the dialog and node showing this object; objects holding collections add them below the node.</summary>
		protected virtual void ConfigureTree( UIConfigDialog dlg, TreeNode treenode )
		{
			_dialog = dlg;
			_treeNode = treenode;
		}

		/// <summary>Asks the control, when there is one, to redraw its static image.</summary>
		protected void StaticUpdate()
		{
			if ( _control != null )
				_control.StaticUpdate();
		}

		/// <summary>Asks the control, when there is one, to repaint its needles.</summary>
		protected void DynamicUpdate()
		{
			if ( _control != null )
				_control.DynamicUpdate();
		}

		/// <summary>The object's name, as Find and the configuration dialog use it.</summary>
		public override string ToString()
		{
			return _name ?? base.ToString();
		}

		#endregion

		#region Interfaces and internal access

		void IBaseCollectionObject.Initialize( IBaseControl basecontrol, BaseCollection collection )
		{
			Initialize( basecontrol, collection );
		}

		void IBaseObject.OnPaint( Graphics g )
		{
			OnPaint( g );
		}

		void IBaseObject.SetControl( IBaseControl control )
		{
			SetControl( control );
		}

		bool IBaseObject.TreeRemove()
		{
			return TreeRemove();
		}

		internal void Save( XMLPersist info )
		{
			WriteXML( info );
		}

		internal void Load( XMLPersist info )
		{
			ReadXML( info );
		}

		internal void AttachTree( UIConfigDialog dlg, TreeNode treenode )
		{
			ConfigureTree( dlg, treenode );
		}

		#endregion
	}
}
