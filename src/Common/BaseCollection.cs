using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// A named list of the parts of a control (scales, needles, ticks, bands, captions) that paints
	/// them, hands them the control and shows them in the configuration dialog.
	/// </summary>
	public abstract class BaseCollection : IBaseObject, IBaseCollection, ICollection
	{
		#region member variables/constructors

		/// <summary>The control the children paint on; null until the owner joins one.</summary>
		protected IBaseControl _control;
		/// <summary>The children, in painting order.</summary>
		protected ArrayList _list;
		/// <summary>The collection's name in the configuration dialog.</summary>
		protected string _name;
		/// <summary>The stem of the names given to new children ("Needle" makes Needle1, Needle2 ...).</summary>
		protected string _rootChildName;
		/// <summary>The configuration dialog showing this collection, while it is open.</summary>
		protected UIConfigDialog _dialog;
		/// <summary>This collection's node in the dialog's tree.</summary>
		protected TreeNode _treeNode;

		/// <summary>Creates an empty collection for a control, or for none yet.</summary>
		protected BaseCollection( IBaseControl basecontrol )
		{
			_control = basecontrol;
			_list = new ArrayList();
		}

		#endregion

		#region Public members

		/// <summary>The number of children.</summary>
		[Browsable(false)]
		public int Count
		{
			get { return _list.Count; }
		}

		/// <summary>Enumerates the children in painting order.</summary>
		public IEnumerator GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		// ICollection makes a designer's serializer write an Add statement for each child.
		void ICollection.CopyTo( Array array, int index )
		{
			_list.CopyTo( array, index );
		}

		bool ICollection.IsSynchronized
		{
			get { return _list.IsSynchronized; }
		}

		object ICollection.SyncRoot
		{
			get { return _list.SyncRoot; }
		}

		/// <summary>Asks the control, when there is one, to redraw its static image.</summary>
		public void StaticUpdate()
		{
			if ( _control != null )
				_control.StaticUpdate();
		}

		/// <summary>Asks the control, when there is one, to repaint its needles.</summary>
		public void DynamicUpdate()
		{
			if ( _control != null )
				_control.DynamicUpdate();
		}

		/// <summary>The collection's name, as the configuration dialog shows it.</summary>
		public override string ToString()
		{
			return _name;
		}

		#endregion

		#region Overridables

		/// <summary>Creates a new child and adds it to the collection.</summary>
		protected abstract IBaseObject CreateObject();

		/// <summary>Adds an existing child.</summary>
		/// <returns>The child's position.</returns>
		protected abstract int Add( object o );

		/// <summary>Whether a copied object may be pasted into this collection.</summary>
		protected abstract bool CanPaste( object pasteobject );

		/// <summary>Whether the configuration dialog offers Insert on this collection.</summary>
		protected virtual bool UsesInsert()
		{
			return false;
		}

		/// <summary>Creates a child for the dialog's Insert command; collections whose UsesInsert answers true override it.</summary>
		protected virtual void TreeInsertNew()
		{
		}

		/// <summary>Paints every child in order.</summary>
		protected virtual void OnPaint( Graphics g )
		{
			foreach ( IBaseObject obj in _list )
				obj.OnPaint( g );
		}

		#endregion

		#region IBaseObject / IBaseCollection

		void IBaseObject.OnPaint( Graphics g )
		{
			OnPaint( g );
		}

		/// <summary>Hands the control on to every child, so parts made before their owner joined a control paint on it.</summary>
		void IBaseObject.SetControl( IBaseControl control )
		{
			_control = control;
			foreach ( IBaseObject obj in _list )
				obj.SetControl( control );
		}

		/// <summary>Takes every child out of the dialog's tree; the children stay in the collection.</summary>
		bool IBaseObject.TreeRemove()
		{
			foreach ( IBaseObject obj in new ArrayList( _list ) )
				obj.TreeRemove();
			return false;
		}

		object IBaseCollection.Find( object index )
		{
			if ( index is string )
			{
				foreach ( object obj in _list )
					if ( (string)index == obj.ToString() )
						return obj;
				return null;
			}
			if ( index is int )
			{
				int i = (int)index;
				return ( i >= 0 && i < _list.Count ) ? _list[i] : null;
			}
			return _list.Contains( index ) ? index : null;
		}

		void IBaseCollection.RemoveObject( object obj )
		{
			_list.Remove( obj );
			StaticUpdate();
		}

		#endregion

		#region Internal access for the dialog and XMLPersist

		internal IBaseObject NewChild()
		{
			return CreateObject();
		}

		internal int AddChild( object o )
		{
			return Add( o );
		}

		internal bool AcceptsChild( object o )
		{
			return CanPaste( o );
		}

		internal bool InsertAllowed()
		{
			return UsesInsert();
		}

		internal void InsertNew()
		{
			TreeInsertNew();
		}

		internal void AttachTree( UIConfigDialog dlg, TreeNode node )
		{
			_dialog = dlg;
			_treeNode = node;
		}

		/// <summary>A name made from _rootChildName that no child has yet.</summary>
		internal string NewChildName()
		{
			for ( int i = 1; ; i++ )
			{
				string name = _rootChildName + i;
				if ( ((IBaseCollection)this).Find( name ) == null )
					return name;
			}
		}

		/// <summary>Removes every child, from the designer's container as well.</summary>
		internal void Clear()
		{
			foreach ( object obj in _list )
			{
				Component c = obj as Component;
				if ( c != null && c.Site != null )
					c.Site.Container.Remove( c );
			}
			_list.Clear();
		}

		#endregion
	}
}
