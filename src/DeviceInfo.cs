/*
 * Describes a target screen by its pixel and millimetre dimensions, deriving DPI from them, and
 * pairs such a screen with a model name in DeviceInfo.
 */
namespace renvedex
{
	public class DisplayInfo
	{
		public int WidthPixels = 480;
		public int HeightPixels = 640;
		public int WidthMm = 55;
		public int HeightMm = 75;

		public DisplayInfo()
		{
		}

		public DisplayInfo( int widthPx, int heightPx, int widthMm, int heightMm )
		{
			WidthPixels = widthPx;
			HeightPixels = heightPx;
			WidthMm = widthMm;
			HeightMm = heightMm;
		}

		/// <summary>
		/// Copies field by field, so later changes to b do not reach this instance.
		/// </summary>
		public DisplayInfo( DisplayInfo b )
		{
			WidthPixels = b.WidthPixels;
			WidthMm = b.WidthMm;
			HeightPixels = b.HeightPixels;
			HeightMm = b.HeightMm;
		}

		/// <summary>
		/// Truncates toward zero: the default 480 px over 55 mm gives 480×25.4/55 = 221.67,
		/// returned as 221; YDpi gives 640×25.4/75 = 216.75, returned as 216.
		/// </summary>
		public int XDpi
		{
			get { return (int)( WidthPixels * Constants.MmPerInch / WidthMm ); }
		}

		public int YDpi
		{
			get { return (int)( HeightPixels * Constants.MmPerInch / HeightMm ); }
		}
	}

	public class DeviceInfo
	{
		public DisplayInfo Display;
		public string ModelName;

		public DeviceInfo()
		{
		}

		public DeviceInfo( DisplayInfo disp, string name )
		{
			Display = disp;
			ModelName = name;
		}

		public override string ToString()
		{
			return ModelName;
		}
	}
}
