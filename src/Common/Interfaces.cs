using System.Drawing;

namespace GALDALOR.Instruments.Common
{
	/// <summary>What the parts of a control call on the control that holds them.</summary>
	public interface IBaseControl
	{
		/// <summary>Redraws the static image (background, scales, bands, ticks, captions) and repaints.</summary>
		void StaticUpdate();
		/// <summary>Repaints the dynamic parts (needles) over the kept static image.</summary>
		void DynamicUpdate();
		/// <summary>Marks the control as changed, or as saved.</summary>
		void SetDirty( bool dirty );
	}

	/// <summary>A part of a control: a collection or an object in one.</summary>
	public interface IBaseObject
	{
		/// <summary>Paints the part under the transform the caller has set.</summary>
		void OnPaint( Graphics g );
		/// <summary>Hands the part, and everything it holds, to a control.</summary>
		void SetControl( IBaseControl control );
		/// <summary>Takes the part out of the configuration dialog's tree.</summary>
		/// <returns>True when the part has also taken itself out of its collection.</returns>
		bool TreeRemove();
	}

	/// <summary>An object that lives in a BaseCollection.</summary>
	public interface IBaseCollectionObject
	{
		/// <summary>Binds the object to its control and collection.</summary>
		void Initialize( IBaseControl basecontrol, BaseCollection collection );
	}

	/// <summary>Lookup and removal in a BaseCollection.</summary>
	public interface IBaseCollection
	{
		/// <summary>Finds a child by name, by position or by the object itself; null when there is none.</summary>
		object Find( object index );
		/// <summary>Takes a child out of the collection.</summary>
		void RemoveObject( object obj );
	}

	/// <summary>Maps values to relative positions along a scale and back.</summary>
	public interface IScale
	{
		/// <summary>The relative position (0 to 1) of a value.</summary>
		float GetPosition( double Value );
		/// <summary>The angle of a point, for circular scales.</summary>
		float GetAngleFromPoint( PointF point );
		/// <summary>The value under a point in control pixels.</summary>
		double GetValueFromPoint( PointF point );
		/// <summary>The value at an angle, for circular scales.</summary>
		double GetValueFromAngle( float angle );
		/// <summary>The lowest value of the scale.</summary>
		double MinValue { get; set; }
		/// <summary>The highest value of the scale.</summary>
		double MaxValue { get; set; }
		/// <summary>True when positions follow the logarithm of the value.</summary>
		bool LogScale { get; }
	}

	/// <summary>A control whose images come from an ImageCollection.</summary>
	public interface IUsesImages
	{
		/// <summary>The images the control can show; null when none is set.</summary>
		ImageCollection Images { get; }
	}

	/// <summary>An object that sets up the slider editing one of its properties.</summary>
	public interface IFlashTrackInfo
	{
		/// <summary>Sets the range and display of the slider for the named property.</summary>
		void Configure( string context, FlashTrackBar bar );
	}

	/// <summary>An object that sets up the rectangle editor for one of its properties.</summary>
	public interface ITrackRectangleFFInfo
	{
		/// <summary>Sets the area the rectangle may be dragged in.</summary>
		void Configure( string context, TrackRectangleFF bar );
	}

	/// <summary>An object that sets up a two dimensional track bar for one of its properties.</summary>
	public interface ITrack2DBarInfo
	{
		/// <summary>Sets the ranges of the bar.</summary>
		void Configure( string context, Track2DBar bar );
	}
}
