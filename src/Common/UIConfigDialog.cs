using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// The configuration dialog: a tree of the control's parts beside a property grid for the
	/// selected one, with Insert, Remove, Copy and Paste on the parts and OK or Cancel for all.
	/// Edits reach the control at once; BaseControl.DisplaySettings undoes them on Cancel.
	/// </summary>
	public class UIConfigDialog : Form
	{
		#region member variables/constructors

		private TreeView _tree;
		private PropertyGrid _grid;
		private Button _insert, _remove, _copy, _paste;
		private Type _copyType;
		private XmlElement _copyXml;

		/// <summary>Creates an empty dialog; the control fills it through AddObject.</summary>
		public UIConfigDialog()
		{
			Text = "Settings";
			Size = new Size( 680, 480 );
			StartPosition = FormStartPosition.CenterParent;

			_grid = new PropertyGrid();
			_grid.Dock = DockStyle.Fill;
			_tree = new TreeView();
			_tree.Name = "tree";
			_tree.Dock = DockStyle.Left;
			_tree.Width = 220;
			_tree.HideSelection = false;
			_tree.AfterSelect += new TreeViewEventHandler( OnAfterSelect );

			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 34;
			_insert = AddButton( buttons, "Insert", new EventHandler( OnInsert ) );
			_remove = AddButton( buttons, "Remove", new EventHandler( OnRemove ) );
			_copy = AddButton( buttons, "Copy", new EventHandler( OnCopy ) );
			_paste = AddButton( buttons, "Paste", new EventHandler( OnPaste ) );
			AcceptButton = AddButton( buttons, "OK", null );
			((Button)AcceptButton).DialogResult = DialogResult.OK;
			CancelButton = AddButton( buttons, "Cancel", null );
			((Button)CancelButton).DialogResult = DialogResult.Cancel;

			Controls.Add( _grid );
			Controls.Add( _tree );
			Controls.Add( buttons );
			UpdateButtons();
		}

		private static Button AddButton( Control parent, string text, EventHandler click )
		{
			Button b = new Button();
			b.Text = text;
			b.Name = text;
			if ( click != null )
				b.Click += click;
			parent.Controls.Add( b );
			return b;
		}

		#endregion

		#region Filling the tree

		/// <summary>Adds an object at the root under the given name (the control itself).</summary>
		public void AddObject( object obj, string name )
		{
			TreeNode node = new TreeNode( name );
			node.Tag = obj;
			_tree.Nodes.Add( node );
			if ( _tree.SelectedNode == null )
				_tree.SelectedNode = node;
		}

		/// <summary>Adds a collection, with its children, or an ImageCollection at the root.</summary>
		public void AddObject( object obj )
		{
			AddNode( obj, _tree.Nodes );
		}

		/// <summary>Adds an object, with whatever it holds, below a node.</summary>
		public void AddObject( object obj, TreeNode parent )
		{
			AddNode( obj, parent.Nodes );
		}

		private TreeNode AddNode( object obj, TreeNodeCollection nodes )
		{
			TreeNode node = new TreeNode( obj is ImageCollection ? "Images" : obj.ToString() );
			node.Tag = obj;
			nodes.Add( node );
			BaseCollection collection = obj as BaseCollection;
			if ( collection != null )
			{
				collection.AttachTree( this, node );
				foreach ( object child in collection )
					AddNode( child, node.Nodes );
			}
			BaseCollectionObject part = obj as BaseCollectionObject;
			if ( part != null )
				part.AttachTree( this, node );
			return node;
		}

		/// <summary>Shows the selected object's properties again, after code changed them.</summary>
		public void RefreshPropGrid()
		{
			_grid.Refresh();
		}

		#endregion

		#region Commands

		private void OnAfterSelect( object sender, TreeViewEventArgs e )
		{
			_grid.SelectedObject = e.Node == null ? null : e.Node.Tag;
			UpdateButtons();
		}

		private void UpdateButtons()
		{
			object selected = _tree.SelectedNode == null ? null : _tree.SelectedNode.Tag;
			BaseCollection collection = selected as BaseCollection;
			_insert.Enabled = collection != null && collection.InsertAllowed();
			_remove.Enabled = _copy.Enabled = selected is BaseCollectionObject;
			_paste.Enabled = _copyXml != null && TargetCollection() != null;
		}

		/// <summary>The selected collection, or the collection of the selected object.</summary>
		private TreeNode TargetCollection()
		{
			TreeNode node = _tree.SelectedNode;
			if ( node != null && !( node.Tag is BaseCollection ) )
				node = node.Parent;
			return node != null && node.Tag is BaseCollection ? node : null;
		}

		private void OnInsert( object sender, EventArgs e )
		{
			TreeNode node = _tree.SelectedNode;
			((BaseCollection)node.Tag).InsertNew();
			node.Expand();
			if ( node.Nodes.Count > 0 )
				_tree.SelectedNode = node.Nodes[node.Nodes.Count - 1];
		}

		/// <summary>Asks the object to leave the tree; unless it also left its collection, the collection removes it.</summary>
		private void OnRemove( object sender, EventArgs e )
		{
			TreeNode node = _tree.SelectedNode;
			TreeNode parent = node.Parent;
			if ( !((IBaseObject)node.Tag).TreeRemove() && parent != null )
				((IBaseCollection)parent.Tag).RemoveObject( node.Tag );
			if ( node.TreeView != null )
				node.Remove();
			_tree.SelectedNode = parent;
			UpdateButtons();
		}

		/// <summary>Keeps the selected object's type and settings for Paste.</summary>
		private void OnCopy( object sender, EventArgs e )
		{
			XmlDocument doc = new XmlDocument();
			_copyXml = doc.CreateElement( "Copy" );
			doc.AppendChild( _copyXml );
			((BaseCollectionObject)_tree.SelectedNode.Tag).Save( new XMLPersist( _copyXml ) );
			_copyType = _tree.SelectedNode.Tag.GetType();
			UpdateButtons();
		}

		/// <summary>Makes a new object of the copied type from the copied settings and adds it to the target collection, if that collection takes it.</summary>
		private void OnPaste( object sender, EventArgs e )
		{
			TreeNode target = TargetCollection();
			BaseCollection collection = (BaseCollection)target.Tag;
			BaseCollectionObject copy = (BaseCollectionObject)Activator.CreateInstance( _copyType );
			if ( !collection.AcceptsChild( copy ) )
			{
				copy.Dispose();
				return;
			}
			copy.Load( new XMLPersist( _copyXml ) );
			collection.AddChild( copy );
			target.Expand();
			_tree.SelectedNode = AddNode( copy, target.Nodes );
		}

		#endregion
	}
}
