using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Brarelor.WELVALIX
{
	/// <summary>
	/// WebBrowser that captures its client area into a bitmap when printed.
	/// </summary>
	class MyWebBrowser : WebBrowser
	{
		/// <summary>
		/// SetLastError lets a failed BitBlt be read with Marshal.GetLastWin32Error.
		/// </summary>
		[DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
		public static extern bool BitBlt(IntPtr hObject, int nXDest, int nYDest,
   int nWidth, int nHeight, IntPtr hObjSource,
   int nXSrc, int nYSrc, TernaryRasterOperations dwRop);


		[DllImport("gdi32.dll")]
		public static extern IntPtr DeleteDC(IntPtr hDc);

		[DllImport("gdi32.dll")]
		public static extern IntPtr DeleteObject(IntPtr hDc);

		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int nWidth, int nHeight);

		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

		[DllImport("gdi32.dll")]
		public static extern IntPtr SelectObject(IntPtr hdc, IntPtr bmp);

		protected override void OnPrint(PaintEventArgs e)
		{
			Bitmap bmp = CreateBitmapFromGraphics(e.Graphics, 0, 0, this.ClientSize.Width, this.ClientSize.Height);
			// Saves the capture as PNG to a fixed path, overwriting any file already there.
			bmp.Save(@"c:\111.png", System.Drawing.Imaging.ImageFormat.Png);

			
		}

		/// <summary>
		/// The HDC taken from graphicsSource must be released before the Graphics is used again, so
		/// every exit must reach ReleaseHdc.
		/// </summary>
		private Bitmap CreateBitmapFromGraphics(Graphics graphicsSource, int x, int y, int width, int height)
		{
			IntPtr hDCSrc = graphicsSource.GetHdc();
			IntPtr hDCDest = CreateCompatibleDC(hDCSrc);   // Создание совместимого hDC
			IntPtr curBmp = CreateCompatibleBitmap(          // Создание совместимого битмапа
					   hDCSrc, width, height);
			IntPtr hghWndMemoryDCBmpOld;
			hghWndMemoryDCBmpOld = SelectObject(hDCDest, curBmp);

			// Copies a width-by-height block from (x, y) in the source to (0, 0) in the memory
			// bitmap.
			BitBlt(hDCDest, 0, 0, width, height, hDCSrc, x, y, TernaryRasterOperations.SRCCOPY);
			Bitmap bmp = Bitmap.FromHbitmap(curBmp);

			// The previous bitmap is selected back before DeleteDC, and curBmp is deleted only
			// after Bitmap.FromHbitmap has made its own copy.
			SelectObject(hDCDest, hghWndMemoryDCBmpOld);
			DeleteDC(hDCDest);//Удаление hDC
			DeleteObject(curBmp);//Удаление битмапа
			graphicsSource.ReleaseHdc(hDCSrc);

			return bmp;
		}

		/// <summary>
		/// Ternary raster operations
		/// </summary>
		public enum TernaryRasterOperations : int
		{
			/// <summary>dest = source</summary>
			SRCCOPY = 0x00CC0020,
			/// <summary>dest = source OR dest</summary>
			SRCPAINT = 0x00EE0086,
			/// <summary>dest = source AND dest</summary>
			SRCAND = 0x008800C6,
			/// <summary>dest = source XOR dest</summary>
			SRCINVERT = 0x00660046,
			/// <summary>dest = source AND (NOT dest)</summary>
			SRCERASE = 0x00440328,
			/// <summary>dest = (NOT source)</summary>
			NOTSRCCOPY = 0x00330008,
			/// <summary>dest = (NOT src) AND (NOT dest)</summary>
			NOTSRCERASE = 0x001100A6,
			/// <summary>dest = (source AND pattern)</summary>
			MERGECOPY = 0x00C000CA,
			/// <summary>dest = (NOT source) OR dest</summary>
			MERGEPAINT = 0x00BB0226,
			/// <summary>dest = pattern</summary>
			PATCOPY = 0x00F00021,
			/// <summary>dest = DPSnoo</summary>
			PATPAINT = 0x00FB0A09,
			/// <summary>dest = pattern XOR dest</summary>
			PATINVERT = 0x005A0049,
			/// <summary>dest = (NOT dest)</summary>
			DSTINVERT = 0x00550009,
			/// <summary>dest = BLACK</summary>
			BLACKNESS = 0x00000042,
			/// <summary>dest = WHITE</summary>
			WHITENESS = 0x00FF0062
		}
	}
}
