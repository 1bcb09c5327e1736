namespace GALDALOR.Instruments.LGauge
{
	/// <summary>The outline a LinearNeedle is drawn with.</summary>
	public enum LinearNeedleStyle
	{
		/// <summary>A bar ending in a point.</summary>
		Standard,
		/// <summary>A narrow stem with an arrow head.</summary>
		BalanceBeam,
		/// <summary>A plain rectangle.</summary>
		Knife,
		/// <summary>A triangle.</summary>
		Arrow,
		/// <summary>An ellipse between Inner and Outer.</summary>
		Dial
	}
}
