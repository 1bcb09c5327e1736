namespace GALDALOR.Instruments.Common
{
	/// <summary>How a control lays out its scales.</summary>
	public enum DisplayOrientation
	{
		/// <summary>Horizontal when the control is wider than tall, vertical otherwise.</summary>
		GM_AUTO,
		/// <summary>Scales run from left to right.</summary>
		GM_HORIZONTAL,
		/// <summary>Scales run from bottom to top.</summary>
		GM_VERTICAL,
		/// <summary>The name scale objects compare with; the same as GM_HORIZONTAL.</summary>
		Horizontal = GM_HORIZONTAL,
		/// <summary>The name scale objects compare with; the same as GM_VERTICAL.</summary>
		Vertical = GM_VERTICAL
	}

	/// <summary>Whether a needle marks one value or a range.</summary>
	public enum NeedleType
	{
		/// <summary>The needle marks Value.</summary>
		Standard,
		/// <summary>The needle covers StartValue to StopValue.</summary>
		Range,
		/// <summary>The same as Range.</summary>
		RANGE = Range
	}

	/// <summary>What a left click on the control does to the nearest needle.</summary>
	public enum MouseControlStyle
	{
		/// <summary>The needle follows the mouse while the button is held.</summary>
		None,
		/// <summary>Each click steps the needle by LargeStep toward the click.</summary>
		Increment
	}

	/// <summary>Direction of increasing values along a scale.</summary>
	public enum DisplayDirection
	{
		/// <summary>Values grow to the right or upward.</summary>
		Forward,
		/// <summary>Values grow to the left or downward.</summary>
		Reverse
	}

	/// <summary>How the background picture is fitted to the control.</summary>
	public enum BackgroundScale
	{
		/// <summary>The picture is stretched over the whole control.</summary>
		FULL
	}

	/// <summary>The border drawn around a control.</summary>
	public enum BevelTypeEnum
	{
		/// <summary>No border.</summary>
		NONE,
		/// <summary>A solid line of BorderWidth in BorderColor.</summary>
		SOLID
	}

	/// <summary>The outline drawn around a shape.</summary>
	public enum BorderType
	{
		/// <summary>The shape is only filled.</summary>
		NoBorder,
		/// <summary>The shape is filled and outlined with a one pixel line.</summary>
		Solid
	}

	/// <summary>The mark drawn at each tick.</summary>
	public enum TickStyle
	{
		/// <summary>A rectangle.</summary>
		Tick,
		/// <summary>A thin wedge.</summary>
		Line,
		/// <summary>A diamond.</summary>
		Triangle,
		/// <summary>An ellipse.</summary>
		Circle
	}

	/// <summary>What a tick label shows.</summary>
	public enum LabelType
	{
		/// <summary>The tick's value.</summary>
		Value,
		/// <summary>The next entry of the comma separated TextLabel.</summary>
		Text
	}
}
