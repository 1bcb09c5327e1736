using System.ComponentModel;

namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// The licence provider of the instrument controls: the framework's licence-file check. A
	/// licence exists only where a licence file for the type lies beside its assembly; none ships.
	/// </summary>
	public class BaseLicenseProvider : LicFileLicenseProvider
	{
	}
}
