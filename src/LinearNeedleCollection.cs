/*
 * Holds the needles of one linear scale and paints them in list order. Adding a needle sets it up
 * with the owning control and this collection, registers it with the control's container when
 * there is one, and then calls DynamicUpdate. The base-class hooks for creating, adding and
 * pasting all route to the typed Create and Add.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using GALDALOR.Instruments.Common;
using BaseCollection = GALDALOR.Instruments.Common.BaseCollection;

namespace GALDALOR.Instruments.LGauge
{
	public class LinearNeedleCollection : BaseCollection
	{
		internal IScale _scale;
		
		internal LinearNeedleCollection(IBaseControl basecontrol, IScale ParentScale): base(basecontrol)
		{
			// The cast throws if the parent scale is some other IScale type.
			_scale = (LinearScale)ParentScale;
			_name = "Needles";
			_rootChildName = "Needle";
		}

		[Description("Creates a new LinearNeedle instance and adds it to the LinearNeedleCollection.")]
		public LinearNeedle Create()
		{
			LinearNeedle t = new LinearNeedle();
			Add(t);
			return t;
		}
		
		public LinearNeedle this[object Index]
		{
			get
			{
				return (LinearNeedle)((IBaseCollection)this).Find(Index);
			}
		}

		[Description("Adds an existing LinearNeedle to the collection.")]
		public int Add(LinearNeedle needle)
		{
			((IBaseCollectionObject)needle).Initialize(_control, this);
			int i = _list.Add(needle);
			// With no control, the needle is only stored: no container registration and no update.
			if (_control != null)
			{
				if (((Control)_control).Container != null)
				{					
					((Control)_control).Container.Add(needle);
				}
				DynamicUpdate();
			}
			return i;
		}

		protected override void OnPaint(Graphics g)
		{
			// Later needles in the list are drawn over earlier ones.
			foreach(IBaseObject myObj in _list)
			{
				myObj.OnPaint(g);
			}
		}

		protected override IBaseObject CreateObject()
		{
			return Create();
		}

		protected override int Add(object o)
		{
			return Add((LinearNeedle)o);
		}

		protected override bool CanPaste(object pasteobject)
		{
			// Subclasses of LinearNeedle also pass this test.
			if (pasteobject is LinearNeedle)
			{
				return true;
			}
			else
			{
				return false;
			}
		}		
	}
}
