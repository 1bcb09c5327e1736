namespace LGaugeExample
{
	internal static class DesignerHost
	{
		public static void Run()
		{
		}
	}
}
