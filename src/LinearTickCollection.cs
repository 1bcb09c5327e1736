using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.Instruments.LGauge
{
	/// <summary>A strongly typed collection of LinearTick Components.</summary>
	public class LinearTickCollection : GALDALOR.Instruments.Common.BaseCollection
	{
		#region public data
		internal GALDALOR.Instruments.Common.IScale _scale;
		#endregion

		#region Constructor/Destructors
		internal LinearTickCollection( GALDALOR.Instruments.Common.IBaseControl basecontrol, GALDALOR.Instruments.Common.IScale ParentScale ) : base( basecontrol )
		{
			_name = "Ticks";
			// The parent scale is cast to LinearScale, so any other IScale implementation makes
			// construction throw.
			_scale = (LinearScale) ParentScale;
			_rootChildName = "Tick";
		}
		#endregion

		#region Create and Indexer access methods.

		/// <summary>Creates a new LinearTick instance and adds it to the LinearTickCollection.</summary>
		[Description("Creates a new LinearTick instance and adds it to the LinearTickCollection.")]
		public LinearTick Create()
		{
			LinearTick Tick = new LinearTick();
			this.Add( Tick );

			return Tick;
		}

		/// <summary>Finds the LinearTick component associated with the index passed.</summary>
		/// <param name="Index">The index may be the Caption name of the requested object, an integer value of the object within the collection, or a reference to the object itself.</param>
		/// <returns>A LinearTick object if successful.</returns>
		public LinearTick this[ object Index ]
		{
			get
			{
				return  (LinearTick) ((GALDALOR.Instruments.Common.IBaseCollection)this).Find( Index );
			}
		}
		#endregion

		#region Add and Remove methods

		/// <summary>Adds an existing LinearTick to the collection.</summary>
		/// <param name="tick">A reference to a LinearTick instance.</param>
		/// <returns>The index into the collection of the newly added LinearTick.</returns>
		[Description("Adds an existing LinearTick to the collection.")]
		public int Add( LinearTick tick )
		{
			((GALDALOR.Instruments.Common.IBaseCollectionObject)tick).Initialize( _control, this );
			int retVal = _list.Add( tick );
			if ( _control != null )
			{
				// At design time the tick is also added to the control's container so the designer
				// tracks it as a component.
				if ( ((Control)_control).Container != null )
				{
					((Control)_control).Container.Add( tick );
				}
				// Ticks belong to the static image, so adding one rebuilds it; this is skipped
				// when no control is attached.
				this.StaticUpdate();
			}
			return retVal;
		}

		#endregion

		#region BaseCollection methods/property overrides

		/// <summary>Creates a new LinearTick instance and adds it to the LinearTickCollection.</summary>
		/// <returns>Returns a base object reference.</returns>
		protected override GALDALOR.Instruments.Common.IBaseObject CreateObject()
		{
			return this.Create();
		}
		/// <summary>Adds an existing LinearTick to the collection.</summary>
		/// <param name="o">An object reference to a LinearTick instance.</param>
		/// <returns>The index into the collection of the newly added LinearTick.</returns>
		protected override int Add( object o )
		{
			return Add( (LinearTick) o );
		}
		protected override bool CanPaste( object pasteobject )
		{
			if ( pasteobject is LinearTick )
				return true;
			else
				return false;
		}
		/// <summary>
		/// Lets the configuration dialog offer an insert command for new ticks.
		/// </summary>
		protected override bool UsesInsert()
		{
			return true;
		}
		protected override void TreeInsertNew()
		{
			// Creating the object already adds it to the collection; the dialog only gets a tree
			// node for it.
			GALDALOR.Instruments.Common.IBaseObject newobj = CreateObject();
			if ( _dialog != null )
			{
				_dialog.AddObject( newobj, _treeNode );
			}
		}
		protected override void OnPaint( Graphics g )
		{
			foreach ( GALDALOR.Instruments.Common.IBaseObject obj in _list )
			{
				obj.OnPaint( g );
			}
		}
		#endregion
	}
}
