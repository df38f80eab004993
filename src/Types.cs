using System.Runtime.InteropServices;

// Windows' own layouts, as Module1's imports and the atlas builder take their addresses.

[StructLayout(LayoutKind.Sequential)]
public struct tagTEXTMETRICW
{
	public int tmHeight;
	public int tmAscent;
	public int tmDescent;
	public int tmInternalLeading;
	public int tmExternalLeading;
	public int tmAveCharWidth;
	public int tmMaxCharWidth;
	public int tmWeight;
	public int tmOverhang;
	public int tmDigitizedAspectX;
	public int tmDigitizedAspectY;
	public char tmFirstChar;
	public char tmLastChar;
	public char tmDefaultChar;
	public char tmBreakChar;
	public byte tmItalic;
	public byte tmUnderlined;
	public byte tmStruckOut;
	public byte tmPitchAndFamily;
	public byte tmCharSet;
}

[StructLayout(LayoutKind.Sequential)]
public struct tagRECT
{
	public int left;
	public int top;
	public int right;
	public int bottom;
}

[StructLayout(LayoutKind.Sequential)]
public struct tagXFORM
{
	public float eM11;
	public float eM12;
	public float eM21;
	public float eM22;
	public float eDx;
	public float eDy;
}

[StructLayout(LayoutKind.Sequential)]
public struct _ABCFLOAT
{
	public float abcfA;
	public float abcfB;
	public float abcfC;
}

public struct HDC__ { }

public struct HBRUSH__ { }

public struct _iobuf { }

[StructLayout(LayoutKind.Sequential)]
public unsafe struct cvs_MD5Context
{
	public fixed uint buf[4];
	public fixed uint bits[2];
	public fixed byte @in[64];
}

namespace GameFontMaker
{
	public enum EDataType
	{
		eDouble,
		eString,
		eError,
		eByteStream
	}

	public enum ByteOrderType
	{
		none,
		little,
		big
	}

	/// <summary>
	/// Roots a COutputData for native code: InitOutputDataRoot writes a GCHandle into Handle.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct OutputDataRoot
	{
		public int Handle;
	}

	/// <summary>
	/// One character of the atlas. SharedCharCode is the code of the character whose cell it
	/// shares (its own when no other draws the same).
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct SCharInfo
	{
		public fixed byte Hash[16];
		public int CharCode;
		public int Left;
		public int Top;
		public int Width;
		public int Height;
		public int Ascent;
		public int NorleRoCharWidth;
		public int AlphaBlendWidth;
		public _ABCFLOAT ABCWidths;
		public int SharedCharCode;
		public int BitmapIndex;
	}

	/// <summary>
	/// A #for loop variable, kept on the stack of the ProcessLine call that runs the loop.
	/// </summary>
	public unsafe struct SLoopVariable
	{
		public fixed sbyte Name[64];
		public int Value;
		public SLoopVariable* Outer;
	}

	internal unsafe partial struct TemplateProcessor
	{
		public OutputDataRoot Data;
		public ByteOrderType ByteOrder;
		public _iobuf* InputFile;
		public _iobuf* OutputFile;
		public fixed sbyte LineBuffer[1024];
		public int LineNum;
		public int EOF;
		public bool Binary;
		/// <summary>
		/// Nonzero while the lines of an empty #for range are read past unrun.
		/// </summary>
		public int Skip;
		public SLoopVariable* Loops;
	}
}
