/*
 * Generates a font description file from a template. WriteOutputFile opens the template and output
 * files through the C runtime, then reads the template line by line into one shared
 * TemplateProcessor. Its LineBuffer, LineNum, Skip, Loops and ByteOrder fields are read and
 * changed by the routines below as they go. ProcessLine sends #for to ProcessFor, which rewinds
 * the file to replay its block once per loop value; it sets byte order on #littleEndian or
 * #bigEndian and hands plain lines to OutputLine, which evaluates each ${...} with ParseExpr.
 * ParseExpr resolves names to loop variables or to the Tmpl functions, which read font and glyph
 * measurements from a COutputData reached through a GCHandle set up before the run and freed after
 * it. The file also holds an MD5 implementation, comparators over SCharInfo records, GDI and C
 * runtime imports, and the WinForms entry point.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using GameFontMaker;
using Expr = GameFontMaker.TemplateProcessor.Expr;
using ErrorExpr = GameFontMaker.TemplateProcessor.ErrorExpr;
using ByteStreamExpr = GameFontMaker.TemplateProcessor.ByteStreamExpr;

internal partial class Module1
{
	/// <summary>
	/// The C runtime imports use the cdecl convention and take narrow sbyte* strings, so managed
	/// text reaches them through CopyToNative.
	/// </summary>
	[DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static void delete(void* p0);

	[DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static void* @new(uint p0);

	[DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static uint strlen(sbyte* p0);

	[DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static int tolower(int p0);

	[DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static int isdigit(int p0);

	[DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static int isalnum(int p0);

	[DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static int isalpha(int p0);

	[DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int fseek(_iobuf* p0, int p1, int p2);

	[DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int ftell(_iobuf* p0);

	[DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int fputs(sbyte* p0, _iobuf* p1);

	[DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static uint fwrite(void* p0, uint p1, uint p2, _iobuf* p3);

	[DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static int isxdigit(int p0);

	[DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int fputc(int p0, _iobuf* p1);

	[DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int stricmp(sbyte* p0, sbyte* p1);

	[DllImport("msvcr80.dll", EntryPoint = "strchr", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static sbyte* NativeStrchr(sbyte* p0, int p1);

	[DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int ferror(_iobuf* p0);

	[DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static sbyte* fgets(sbyte* p0, int p1, _iobuf* p2);

	[DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int fclose(_iobuf* p0);

	[DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static _iobuf* fopen(sbyte* p0, sbyte* p1);

	[DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static uint wcstombs(sbyte* p0, char* p1, uint p2);

	[DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int memcmp(void* p0, void* p1, uint p2);

	/// <summary>
	/// GDI and USER32 imports use stdcall, and their handles and structs travel as raw pointers.
	/// </summary>
	[DllImport("GDI32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int SetWorldTransform(HDC__* p0, tagXFORM* p1);

	/// <summary>
	/// Pads the message with 0x80, zeros up to 56 bytes past a 64-byte boundary and its bit count,
	/// then writes the 16-byte digest to p0 and clears the context.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	public unsafe static void cvs_MD5Final(byte* p0, cvs_MD5Context* p1)
	{
		// Bytes 0..63 hold the padding, one 0x80 then zeros, and bytes 64..71 hold the bit count;
		// memset supplies the zeros.
		byte* pad = stackalloc byte[72];
		memset(pad, 0, 72u);
		// The bit count is captured before padding because each cvs_MD5Update call below adds to
		// bits, and the length written must be the message's own.
		uint bitsLow = p1->bits[0];
		uint bitsHigh = p1->bits[1];
		// Number of bytes already buffered in the current 64-byte block.
		uint have = (bitsLow >> 3) & 63u;
		pad[0] = 128;
		for (int i = 0; i < 4; i++)
		{
			pad[64 + i] = (byte)(bitsLow >> (8 * i));
			pad[68 + i] = (byte)(bitsHigh >> (8 * i));
		}
		// Pads until 56 bytes of a block are filled. With 10 buffered bytes it adds 46; with 60 it
		// adds 60, running through one full block to reach 120, which is 56 past a boundary.
		cvs_MD5Update(p1, pad, (have < 56u) ? (56u - have) : (120u - have));
		// The 8-byte little-endian length fills the last block, and this update transforms it.
		cvs_MD5Update(p1, pad + 64, 8u);
		// Each state word is emitted low byte first: byte i comes from word i/4, shifted right by
		// 8*(i%4).
		for (int i = 0; i < 16; i++)
		{
			p0[i] = (byte)(p1->buf[i / 4] >> (8 * (i % 4)));
		}
		// Zeroing wipes the state, so the context needs cvs_MD5Init again before reuse.
		memset(p1, 0, (uint)sizeof(cvs_MD5Context));
	}

	[SuppressUnmanagedCodeSecurity]
	public unsafe static void cvs_MD5Update(cvs_MD5Context* p0, byte* p1, uint p2)
	{
		// bits is a 64-bit bit count split into two 32-bit words, low first. If adding p2<<3
		// leaves a smaller low word, it wrapped and carries one into the high word; for example,
		// low 0xFFFFFFF8 plus one byte becomes 0.
		uint bitsLow = p0->bits[0];
		p0->bits[0] = bitsLow + (p2 << 3);
		if (p0->bits[0] < bitsLow)
		{
			p0->bits[1]++;
		}
		// p2<<3 drops the top three bits of p2, and p2>>29 adds them to the high word.
		p0->bits[1] += p2 >> 29;
		// Offset in the 64-byte block where new bytes go, taken from the count before this update.
		uint have = (bitsLow >> 3) & 63u;
		while (p2-- != 0)
		{
			p0->@in[have++] = *(p1++);
			// Each full block is mixed in at once and the buffer restarts, so between calls @in
			// holds at most 63 pending bytes.
			if (have == 64)
			{
				MD5Transform(p0->buf, p0->@in);
				have = 0;
			}
		}
	}

	[SuppressUnmanagedCodeSecurity]
	public unsafe static void cvs_MD5Init(cvs_MD5Context* p0)
	{
		// Clears the bit count and pending block, then loads MD5's four fixed starting words.
		memset(p0, 0, (uint)sizeof(cvs_MD5Context));
		p0->buf[0] = 0x67452301u;
		p0->buf[1] = 0xefcdab89u;
		p0->buf[2] = 0x98badcfeu;
		p0->buf[3] = 0x10325476u;
	}

	/// <summary>
	/// MD5's additive constants, the integer part of 2^32 * |sin(i + 1)|, and its rotations.
	/// </summary>
	static readonly uint[] MD5Sines = MakeMD5Sines();
	/// <summary>
	/// Four rotation amounts per round, one row per round; step i uses row i&gt;&gt;4 and column
	/// i&amp;3.
	/// </summary>
	static readonly int[] MD5Shifts = { 7, 12, 17, 22, 5, 9, 14, 20, 4, 11, 16, 23, 6, 10, 15, 21 };

	static uint[] MakeMD5Sines()
	{
		uint[] sines = new uint[64];
		for (int i = 0; i < 64; i++)
		{
			// Example for i = 0: sin(1) is about 0.84147, which gives 3614090360 (0xd76aa478). The
			// product is below 2^32, so the conversion through long fits uint.
			sines[i] = (uint)(long)Math.Floor(Math.Abs(Math.Sin(i + 1)) * 4294967296.0);
		}
		return sines;
	}

	/// <summary>
	/// Mixes one 64-byte block into the four state words: four rounds of sixteen steps.
	/// </summary>
	unsafe static void MD5Transform(uint* buf, byte* block)
	{
		// Block bytes become sixteen little-endian words, so bytes 01 02 03 04 give 0x04030201.
		uint* x = stackalloc uint[16];
		for (int i = 0; i < 16; i++)
		{
			x[i] = (uint)(block[4 * i] | (block[4 * i + 1] << 8) | (block[4 * i + 2] << 16) | (block[4 * i + 3] << 24));
		}
		uint a = buf[0], b = buf[1], c = buf[2], d = buf[3];
		for (int i = 0; i < 64; i++)
		{
			uint f;
			int g;
			// Each round has its own mixing function f and its own order g for the message words.
			// Example i = 17: second round, g = (85+1)&15 = 6, shift = MD5Shifts[5] = 9.
			if (i < 16) { f = (b & c) | (~b & d); g = i; }
			else if (i < 32) { f = (d & b) | (~d & c); g = (5 * i + 1) & 15; }
			else if (i < 48) { f = b ^ c ^ d; g = (3 * i + 5) & 15; }
			else { f = c ^ (b | ~d); g = (7 * i) & 15; }
			uint sum = a + f + MD5Sines[i] + x[g];
			int shift = MD5Shifts[(i >> 4) * 4 + (i & 3)];
			// The words rotate: a takes d, d takes c, c takes b. Because c copies b first, the new
			// b is the old b plus the rotated sum.
			a = d;
			d = c;
			c = b;
			// Rotates sum left by shift bits.
			b += (sum << shift) | (sum >> (32 - shift));
		}
		// The block's result is added to the incoming state rather than replacing it.
		buf[0] += a;
		buf[1] += b;
		buf[2] += c;
		buf[3] += d;
	}

	[DllImport("GDI32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int TextOutW(HDC__* p0, int p1, int p2, char* p3, int p4);

	[DllImport("USER32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int FillRect(HDC__* p0, tagRECT* p1, HBRUSH__* p2);

	[DllImport("GDI32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int ModifyWorldTransform(HDC__* p0, tagXFORM* p1, uint p2);

	[DllImport("GDI32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int SetGraphicsMode(HDC__* p0, int p1);

	[DllImport("GDI32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int GetCharABCWidthsFloatW(HDC__* p0, uint p1, uint p2, _ABCFLOAT* p3);

	[DllImport("GDI32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int SetBkMode(HDC__* p0, int p1);

	[DllImport("GDI32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static uint SetTextColor(HDC__* p0, uint p1);

	[DllImport("GDI32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static HBRUSH__* CreateSolidBrush(uint p0);

	[DllImport("GDI32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DeleteObject(void* p0);

	[DllImport("GDI32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int GetTextMetricsW(HDC__* p0, tagTEXTMETRICW* p1);

	[DllImport("GDI32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static void* SelectObject(HDC__* p0, void* p1);

	[DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static void* memset(void* p0, int p1, uint p2);

	[DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static int isspace(int p0);

	[DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static double floor(double p0);

	[DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static double ceil(double p0);

	/// <summary>
	/// WinForms needs a single-threaded apartment thread for its UI.
	/// </summary>
	[STAThread]
	internal static int Main(string[] args)
	{
		// Visual styles and the text rendering default must be set before any window is created.
		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(false);
		// Blocks until the form closes; only then does Main return 0.
		Application.Run(new GameFontMakerForm());
		return 0;
	}

	/// <summary>
	/// Rounds up through the double ceil import: 2.1f gives 3, -2.1f gives -2.
	/// </summary>
	internal static float ceilf(float _X)
	{
		return (float)ceil((double)_X);
	}

	/// <summary>
	/// A float overload, so a float argument picks this path and a double argument picks the
	/// import.
	/// </summary>
	internal static float ceil(float _X)
	{
		return ceilf(_X);
	}

	/// <summary>
	/// Comparator in qsort form, returning negative, zero or positive. memcmp over the 16-byte Hash
	/// puts equal hashes next to each other, and CharCode breaks ties so the order is fixed.
	/// </summary>
	internal unsafe static int CompareCharHash(void* va, void* vb)
	{
		int result;
		SCharInfo* ptr = (SCharInfo*)va;
		SCharInfo* ptr2 = (SCharInfo*)vb;
		int num = memcmp(ptr->Hash, ptr2->Hash, 16u);
		if (num != 0)
		{
			result = num;
		}
		else if (ptr->CharCode < ptr2->CharCode)
		{
			result = -1;
		}
		else if (ptr->CharCode > ptr2->CharCode)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Greater Height first, then greater Width, then smaller CharCode. Example: 10 wide and 8
	/// wide, both 12 high, sort 10 then 8; a cell 20 wide and 10 high comes after both.
	/// </summary>
	internal unsafe static int CompareCharSize(void* va, void* vb)
	{
		int result;
		SCharInfo* ptr = (SCharInfo*)va;
		SCharInfo* ptr2 = (SCharInfo*)vb;
		if (ptr->Height > ptr2->Height)
		{
			result = -1;
		}
		else if (ptr->Height < ptr2->Height)
		{
			result = 1;
		}
		else if (ptr->Width > ptr2->Width)
		{
			result = -1;
		}
		else if (ptr->Width < ptr2->Width)
		{
			result = 1;
		}
		else if (ptr->CharCode < ptr2->CharCode)
		{
			result = -1;
		}
		else if (ptr->CharCode > ptr2->CharCode)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Ascending by CharCode only; equal codes compare as 0.
	/// </summary>
	internal unsafe static int CompareCharCode(void* va, void* vb)
	{
		int result;
		SCharInfo* ptr = (SCharInfo*)va;
		SCharInfo* ptr2 = (SCharInfo*)vb;
		if (ptr->CharCode < ptr2->CharCode)
		{
			result = -1;
		}
		else if (ptr->CharCode > ptr2->CharCode)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	internal unsafe static Expr TmplLineHeight(TemplateProcessor* pProc, List<Expr> args)
	{
		// Line height is ascent plus descent, scaled vertically: ascent 12, descent 4 and ScaleY 2
		// give 32.
		return new Expr((double)(GetOutputData(&pProc->Data).TextMetrics->tmAscent + GetOutputData(&pProc->Data).TextMetrics->tmDescent) * (double)GetOutputData(&pProc->Data).ScaleY);
	}

	internal unsafe static Expr TmplExternalLeading(TemplateProcessor* pProc, List<Expr> args)
	{
		// External leading takes the same vertical scale as the line height.
		return new Expr((double)GetOutputData(&pProc->Data).TextMetrics->tmExternalLeading * (double)GetOutputData(&pProc->Data).ScaleY);
	}

	internal unsafe static Expr TmplFirstChar(TemplateProcessor* pProc, List<Expr> args)
	{
		return new Expr(GetOutputData(&pProc->Data).FirstChar);
	}

	/// <summary>
	/// StartChar is another name for FirstChar.
	/// </summary>
	internal unsafe static Expr TmplStartChar(TemplateProcessor* pProc, List<Expr> args)
	{
		return TmplFirstChar(pProc, args);
	}

	internal unsafe static Expr TmplFirstCharPlusOne(TemplateProcessor* pProc, List<Expr> args)
	{
		return new Expr(GetOutputData(&pProc->Data).FirstChar + 1);
	}

	internal unsafe static Expr TmplCharCount(TemplateProcessor* pProc, List<Expr> args)
	{
		// An inclusive count: FirstChar 32 and LastChar 126 give 95, while CharRange below gives
		// 94.
		return new Expr(GetOutputData(&pProc->Data).LastChar - GetOutputData(&pProc->Data).FirstChar + 1);
	}

	internal unsafe static Expr TmplCharRange(TemplateProcessor* pProc, List<Expr> args)
	{
		return new Expr(GetOutputData(&pProc->Data).LastChar - GetOutputData(&pProc->Data).FirstChar);
	}

	internal unsafe static Expr TmplLastChar(TemplateProcessor* pProc, List<Expr> args)
	{
		return new Expr(GetOutputData(&pProc->Data).LastChar);
	}

	internal unsafe static Expr TmplFontName(TemplateProcessor* pProc, List<Expr> args)
	{
		return new Expr(GetOutputData(&pProc->Data).Font.Name);
	}

	internal unsafe static Expr TmplFontDescription(TemplateProcessor* pProc, List<Expr> args)
	{
		// The name is followed by the point size, formatted with the current culture, then " Bold"
		// and " Italic" when they are set.
		string text = string.Format("{0} {1}", GetOutputData(&pProc->Data).Font.Name, GetOutputData(&pProc->Data).Font.SizeInPoints);
		if (GetOutputData(&pProc->Data).Font.Bold)
		{
			text = text + " Bold";
		}
		if (GetOutputData(&pProc->Data).Font.Italic)
		{
			text = text + " Italic";
		}
		return new Expr(text);
	}

	internal unsafe static Expr TmplMaxCharWidth(TemplateProcessor* pProc, List<Expr> args)
	{
		return new Expr(GetOutputData(&pProc->Data).MaxCharBitmapSizeX);
	}

	internal unsafe static Expr TmplMaxCharHeight(TemplateProcessor* pProc, List<Expr> args)
	{
		return new Expr(GetOutputData(&pProc->Data).MaxCharBitmapSizeY);
	}

	internal unsafe static SCharInfo* GetCharInfo(TemplateProcessor* pProc, Expr arg)
	{
		// Char functions take the character code as their one argument; it is turned to an int and
		// used to ask the output data for that character's record.
		SCharInfo* result = GetOutputData(&pProc->Data).CharInfo(arg.GetIntVal());
		return result;
	}

	/// <summary>
	/// Returns its argument unchanged, so CharCode(x) is x.
	/// </summary>
	internal unsafe static Expr TmplCharCode(TemplateProcessor* pProc, List<Expr> args)
	{
		return args[0];
	}

	internal unsafe static Expr TmplCharLeft(TemplateProcessor* pProc, List<Expr> args)
	{
		return new Expr(GetCharInfo(pProc, args[0])->Left);
	}

	internal unsafe static Expr TmplCharTop(TemplateProcessor* pProc, List<Expr> args)
	{
		return new Expr(GetCharInfo(pProc, args[0])->Top);
	}

	internal unsafe static Expr TmplCharWidth(TemplateProcessor* pProc, List<Expr> args)
	{
		return new Expr(GetCharInfo(pProc, args[0])->Width);
	}

	internal unsafe static Expr TmplCharHeight(TemplateProcessor* pProc, List<Expr> args)
	{
		return new Expr(GetCharInfo(pProc, args[0])->Height);
	}

	internal unsafe static Expr TmplCharAscent(TemplateProcessor* pProc, List<Expr> args)
	{
		return new Expr(GetCharInfo(pProc, args[0])->Ascent);
	}

	internal unsafe static Expr TmplCharRight(TemplateProcessor* pProc, List<Expr> args)
	{
		// Right and Bottom are the edges just past the cell: Left 10 and Width 6 give 16.
		return new Expr(GetCharInfo(pProc, args[0])->Left + GetCharInfo(pProc, args[0])->Width);
	}

	internal unsafe static Expr TmplCharBottom(TemplateProcessor* pProc, List<Expr> args)
	{
		return new Expr(GetCharInfo(pProc, args[0])->Top + GetCharInfo(pProc, args[0])->Height);
	}

	internal unsafe static Expr TmplCharNorleRoWidth(TemplateProcessor* pProc, List<Expr> args)
	{
		return new Expr(GetCharInfo(pProc, args[0])->NorleRoCharWidth);
	}

	internal unsafe static Expr TmplCharAlphaBlendWidth(TemplateProcessor* pProc, List<Expr> args)
	{
		return new Expr(GetCharInfo(pProc, args[0])->AlphaBlendWidth);
	}

	internal unsafe static Expr TmplCharU0(TemplateProcessor* pProc, List<Expr> args)
	{
		// Texture coordinates divide pixel positions by the bitmap size: Left 64 in a 256-wide
		// bitmap gives U0 0.25, and with Width 16, U1 is 80/256 = 0.3125.
		return new Expr((double)GetCharInfo(pProc, args[0])->Left / (double)GetOutputData(&pProc->Data).BitmapSizeX);
	}

	internal unsafe static Expr TmplCharV0(TemplateProcessor* pProc, List<Expr> args)
	{
		return new Expr((double)GetCharInfo(pProc, args[0])->Top / (double)GetOutputData(&pProc->Data).BitmapSizeY);
	}

	internal unsafe static Expr TmplCharUWidth(TemplateProcessor* pProc, List<Expr> args)
	{
		return new Expr((double)GetCharInfo(pProc, args[0])->Width / (double)GetOutputData(&pProc->Data).BitmapSizeX);
	}

	internal unsafe static Expr TmplCharVHeight(TemplateProcessor* pProc, List<Expr> args)
	{
		return new Expr((double)GetCharInfo(pProc, args[0])->Height / (double)GetOutputData(&pProc->Data).BitmapSizeY);
	}

	internal unsafe static Expr TmplCharU1(TemplateProcessor* pProc, List<Expr> args)
	{
		return new Expr((double)(GetCharInfo(pProc, args[0])->Left + GetCharInfo(pProc, args[0])->Width) / (double)GetOutputData(&pProc->Data).BitmapSizeX);
	}

	internal unsafe static Expr TmplCharV1(TemplateProcessor* pProc, List<Expr> args)
	{
		return new Expr((double)(GetCharInfo(pProc, args[0])->Top + GetCharInfo(pProc, args[0])->Height) / (double)GetOutputData(&pProc->Data).BitmapSizeY);
	}

	internal unsafe static Expr MakeByteStream(TemplateProcessor* pProc, string func, byte* nativeData, int byteCount)
	{
		Expr result;
		// A single byte needs no byte order; wider values fail until #littleEndian or #bigEndian
		// has set one. ByteStreamExpr is then given the native bytes and a flag that is true for
		// big-endian order.
		if (byteCount > 1 && pProc->ByteOrder == ByteOrderType.none)
		{
			result = new ErrorExpr(string.Format("Cannot use {0} without first setting byte order with #littleEndian or #bigEndian", func));
		}
		else
		{
			result = new ByteStreamExpr(byteCount, nativeData, pProc->ByteOrder == ByteOrderType.big);
		}
		return result;
	}

	internal unsafe static Expr TmplAsciiBytes(TemplateProcessor* pProc, List<Expr> args)
	{
		// Each character is cast to byte, keeping its low 8 bits, so "AB" gives 0x41 0x42; an
		// empty string gives an empty stream.
		int length = args[0].StringVal.Length;
		Expr expr = new ByteStreamExpr(length, null, false);
		int i = 0;
		while (i < length)
		{
			expr.ByteData[i] = (byte)args[0].StringVal[i];
			i++;
		}
		return expr;
	}

	internal unsafe static Expr TmplAsciiBytesZ(TemplateProcessor* pProc, List<Expr> args)
	{
		// The same bytes with a 0 appended, so "AB" gives 3 bytes.
		Expr expr = TmplAsciiBytes(pProc, args);
		expr.ByteData.Add(0);
		return expr;
	}

	internal unsafe static Expr TmplMin(TemplateProcessor* pProc, List<Expr> args)
	{
		double min;
		// When the values are equal, the second one is returned.
		if (args[0].DoubleVal < args[1].DoubleVal)
		{
			min = args[0].DoubleVal;
		}
		else
		{
			min = args[1].DoubleVal;
		}
		return new Expr(min);
	}

	internal unsafe static Expr TmplMax(TemplateProcessor* pProc, List<Expr> args)
	{
		double max;
		if (args[0].DoubleVal > args[1].DoubleVal)
		{
			max = args[0].DoubleVal;
		}
		else
		{
			max = args[1].DoubleVal;
		}
		return new Expr(max);
	}

	internal unsafe static Expr TmplStringLength(TemplateProcessor* pProc, List<Expr> args)
	{
		return new Expr(args[0].StringVal.Length);
	}

	internal unsafe static Expr TmplBitmapCount(TemplateProcessor* pProc, List<Expr> args)
	{
		return new Expr(GetOutputData(&pProc->Data).Bitmaps.Count);
	}

	internal unsafe static Expr TmplBitmapWidth(TemplateProcessor* pProc, List<Expr> args)
	{
		return new Expr(GetOutputData(&pProc->Data).BitmapSizeX);
	}

	internal unsafe static Expr TmplBitmapHeight(TemplateProcessor* pProc, List<Expr> args)
	{
		return new Expr(GetOutputData(&pProc->Data).BitmapSizeY);
	}

	internal unsafe static void CloseFiles(TemplateProcessor* pProc)
	{
		// The null checks let this run in WriteOutputFile's finally block even when one or both
		// files failed to open.
		if (pProc->InputFile != null)
		{
			fclose(pProc->InputFile);
		}
		if (pProc->OutputFile != null)
		{
			fclose(pProc->OutputFile);
		}
	}

	internal unsafe static string ReadLine(TemplateProcessor* pProc)
	{
		// LineNum goes up before the read, so it names the line just read, which error messages
		// report. Success and end of file both return null, and end of file also sets EOF, so
		// callers test EOF to tell them apart; only an I/O failure returns a message.
		pProc->LineNum++;
		string result;
		// fgets stops after 1023 bytes, so a longer line arrives over several calls, each counted
		// as a line.
		if (fgets(pProc->LineBuffer, 1024, pProc->InputFile) == null)
		{
			if (ferror(pProc->InputFile) != 0)
			{
				result = string.Format("I/O error reading input file near line {0}", pProc->LineNum);
			}
			else
			{
				pProc->EOF = 1;
				result = null;
			}
		}
		else
		{
			// Cuts the line at its newline (10), so directive matching and output see only the
			// line's text.
			sbyte* ptr = strchr(pProc->LineBuffer, 10);
			if (ptr != null)
			{
				*ptr = 0;
			}
			result = null;
		}
		return result;
	}

	internal unsafe static string ProcessBlock(TemplateProcessor* pProc, sbyte* endMarker, [MarshalAs(UnmanagedType.U1)] bool lastIter)
	{
		// Saves the opening line, its number and the file position just after it, since that line
		// was already read; a pass that is not the last rewinds to these to replay the block.
		string startLine = new string(pProc->LineBuffer);
		int lineNum = pProc->LineNum;
		int filePos = ftell(pProc->InputFile);
		string text;
		while (true)
		{
			text = ReadLine(pProc);
			if (text != null)
			{
				return text;
			}
			if (pProc->EOF != 0)
			{
				return string.Format("Unexpected end of file looking for {0} to match {1} from line {2}", new string(endMarker), startLine, lineNum);
			}
			// The end marker must be the whole line, compared ignoring case. A nested #for
			// consumes its own #endfor inside ProcessLine, so only this block's marker reaches
			// this test.
			if (stricmp(pProc->LineBuffer, endMarker) == 0)
			{
				break;
			}
			// Lines inside the block go to ProcessLine. An error from a nested line stops the whole
			// block at once.
			text = ProcessLine(pProc);
			if (text != null)
			{
				return text;
			}
		}
		// Restoring LineBuffer to the #for line makes the next pass report the same start line,
		// and restoring LineNum repeats the line numbers. fseek origin 0 counts from the start of
		// the file. On the last pass the file stays just after the end marker.
		if (!lastIter)
		{
			CopyToNative(pProc->LineBuffer, 1024, startLine);
			pProc->LineNum = lineNum;
			fseek(pProc->InputFile, filePos, 0);
		}
		return null;
	}

	/// <summary>
	/// Keeps the managed COutputData alive and reachable from the native OutputDataRoot struct by
	/// storing a GCHandle in its Handle. Every call must be paired with FreeOutputDataRoot, or the
	/// object is never collected.
	/// </summary>
	internal unsafe static OutputDataRoot* InitOutputDataRoot(OutputDataRoot* pThis, COutputData data)
	{
		// The handle is stored as a 32-bit int in the native struct.
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(data);
		pThis->Handle = intPtr.ToInt32();
		return pThis;
	}

	/// <summary>
	/// Frees the handle and zeroes the slot. After this, GetOutputData on the same OutputDataRoot is
	/// invalid until it is initialised again.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void FreeOutputDataRoot(OutputDataRoot* pThis)
	{
		IntPtr intPtr = new IntPtr(pThis->Handle);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		pThis->Handle = 0;
	}

	internal unsafe static COutputData GetOutputData(OutputDataRoot* pThis)
	{
		// Rebuilds the GCHandle from the stored int; it is only valid between InitOutputDataRoot
		// and FreeOutputDataRoot.
		IntPtr intPtr = new IntPtr(pThis->Handle);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (COutputData)gCHandle.Target;
	}

	internal unsafe static sbyte* strchr(sbyte* _Str, int _Ch)
	{
		return NativeStrchr(_Str, _Ch);
	}

	internal unsafe static int GetTextMetrics(HDC__* hdc, tagTEXTMETRICW* lptm)
	{
		return GetTextMetricsW(hdc, lptm);
	}

	internal unsafe static Expr TmplInt8(TemplateProcessor* pProc, List<Expr> args)
	{
		// Narrowing casts keep the low bits: 300 becomes 44 as Int8 or UInt8, and -1 as UInt16
		// becomes 0xFFFF. The value's in-memory bytes are passed by address to MakeByteStream.
		sbyte num = (sbyte)args[0].GetIntVal();
		return MakeByteStream(pProc, "Int8", (byte*)&num, 1);
	}

	internal unsafe static Expr TmplUInt8(TemplateProcessor* pProc, List<Expr> args)
	{
		byte num = (byte)args[0].GetIntVal();
		return MakeByteStream(pProc, "UInt8", &num, 1);
	}

	internal unsafe static Expr TmplInt16(TemplateProcessor* pProc, List<Expr> args)
	{
		short num = (short)args[0].GetIntVal();
		return MakeByteStream(pProc, "Int16", (byte*)&num, 2);
	}

	internal unsafe static Expr TmplUInt16(TemplateProcessor* pProc, List<Expr> args)
	{
		ushort num = (ushort)args[0].GetIntVal();
		return MakeByteStream(pProc, "UInt16", (byte*)&num, 2);
	}

	internal unsafe static Expr TmplInt32(TemplateProcessor* pProc, List<Expr> args)
	{
		int num = args[0].GetIntVal();
		return MakeByteStream(pProc, "Int32", (byte*)&num, 4);
	}

	internal unsafe static Expr TmplUInt32(TemplateProcessor* pProc, List<Expr> args)
	{
		// UInt32 rounds half up through Floor instead of GetIntVal: 2.5 gives 3 and 2.4 gives 2.
		// Going through long lets values above int's range, up to 4294967295, come through.
		uint num = (uint)(long)Math.Floor(args[0].DoubleVal + 0.5);
		return MakeByteStream(pProc, "UInt32", (byte*)&num, 4);
	}

	internal unsafe static Expr TmplFloat(TemplateProcessor* pProc, List<Expr> args)
	{
		// Float writes the 4-byte single-precision form, so any precision beyond float is lost.
		float num = (float)args[0].DoubleVal;
		return MakeByteStream(pProc, "Float", (byte*)&num, 4);
	}

	/// <summary>
	/// The index of the bitmap that holds the character's cell, or -1 when it fits in none.
	/// </summary>
	internal unsafe static Expr TmplCharBitmapIndex(TemplateProcessor* pProc, List<Expr> args)
	{
		return new Expr(GetCharInfo(pProc, args[0])->BitmapIndex);
	}

	internal unsafe delegate Expr TmplFunction(TemplateProcessor* pProc, List<Expr> args);

	/// <summary>
	/// The template's functions by name, ignoring case, with the number of arguments each takes.
	/// </summary>
	static readonly Dictionary<string, KeyValuePair<int, TmplFunction>> TmplFunctions = MakeTmplFunctions();

	unsafe static Dictionary<string, KeyValuePair<int, TmplFunction>> MakeTmplFunctions()
	{
		// Names match ignoring case, so "charwidth" finds CharWidth.
		Dictionary<string, KeyValuePair<int, TmplFunction>> table = new Dictionary<string, KeyValuePair<int, TmplFunction>>(StringComparer.OrdinalIgnoreCase);
		TmplFunction[] noArgs = { TmplLineHeight, TmplExternalLeading, TmplFirstChar, TmplStartChar, TmplFirstCharPlusOne, TmplCharCount, TmplCharRange, TmplLastChar, TmplFontName, TmplFontDescription, TmplMaxCharWidth, TmplMaxCharHeight, TmplBitmapCount, TmplBitmapWidth, TmplBitmapHeight };
		TmplFunction[] oneArg = { TmplCharCode, TmplCharLeft, TmplCharTop, TmplCharWidth, TmplCharHeight, TmplCharAscent, TmplCharRight, TmplCharBottom, TmplCharNorleRoWidth, TmplCharAlphaBlendWidth, TmplCharU0, TmplCharV0, TmplCharUWidth, TmplCharVHeight, TmplCharU1, TmplCharV1, TmplAsciiBytes, TmplAsciiBytesZ, TmplStringLength, TmplInt8, TmplUInt8, TmplInt16, TmplUInt16, TmplInt32, TmplUInt32, TmplFloat, TmplCharBitmapIndex };
		TmplFunction[] twoArgs = { TmplMin, TmplMax };
		// A group's index is its argument count: no-argument functions sit at 0, one-argument at
		// 1, Min and Max at 2.
		TmplFunction[][] byArgCount = { noArgs, oneArg, twoArgs };
		for (int argCount = 0; argCount < byArgCount.Length; argCount++)
		{
			foreach (TmplFunction function in byArgCount[argCount])
			{
				// The key drops the first four characters of the method name, so TmplCharU0
				// becomes "CharU0". A repeated name would make Add throw while the static field is
				// being initialised.
				table.Add(function.Method.Name.Substring(4), new KeyValuePair<int, TmplFunction>(argCount, function));
			}
		}
		return table;
	}

	/// <summary>
	/// Copies src into the size-byte native buffer dest as multibyte text, always terminated.
	/// </summary>
	internal unsafe static void CopyToNative(sbyte* dest, int size, string src)
	{
		// wcstombs writes at most size-1 bytes, leaving room for the terminator.
		fixed (char* ptr = src)
		{
			// wcstombs returns the byte count, or (uint)-1 when a character cannot be converted;
			// that is not below size, so the terminator then goes at size-1. Example: "#endfor" in
			// 8 bytes gives 7, and the terminator goes at index 7.
			uint num = wcstombs(dest, ptr, (uint)(size - 1));
			dest[(num < (uint)size) ? num : (uint)(size - 1)] = 0;
		}
	}

	internal unsafe static _iobuf* OpenFile(string fileName, string mode)
	{
		// Holds paths of up to 4095 bytes and modes of up to 7, each with its terminator.
		sbyte* path = stackalloc sbyte[4096];
		sbyte* modeText = stackalloc sbyte[8];
		CopyToNative(path, 4096, fileName);
		CopyToNative(modeText, 8, mode);
		return fopen(path, modeText);
	}

	/// <summary>
	/// Runs the template over Data into the output file. Returns null when the file is written,
	/// else one message for the dialog.
	/// </summary>
	internal unsafe static string WriteOutputFile(COutputData Data, string templateFile, string outputFile, [MarshalAs(UnmanagedType.U1)] bool binary)
	{
		// default zeroes every field, so the file pointers and Loops start null and Skip and
		// LineNum start at 0.
		TemplateProcessor templateProcessor = default(TemplateProcessor);
		TemplateProcessor* pProc = &templateProcessor;
		pProc->Binary = binary;
		// Matched by FreeOutputDataRoot in the finally block, which also runs on the early returns
		// below.
		InitOutputDataRoot(&pProc->Data, Data);
		string text = null;
		try
		{
			pProc->InputFile = OpenFile(templateFile, "r");
			if (pProc->InputFile == null)
			{
				return string.Format("Cannot open template file {0}", templateFile);
			}
			pProc->OutputFile = OpenFile(outputFile, binary ? "wb" : "w");
			if (pProc->OutputFile == null)
			{
				return string.Format("Cannot open output file {0}", outputFile);
			}
			// Reads and runs lines until the first error or the end of the file.
			while (text == null)
			{
				text = ReadLine(pProc);
				if (text != null || pProc->EOF != 0)
				{
					break;
				}
				text = ProcessLine(pProc);
			}
			// LineNum is still that of the line that failed, however deep in its loops.
			return (text == null) ? null : string.Format("Line {0}: {1}", pProc->LineNum, text);
		}
		finally
		{
			CloseFiles(pProc);
			FreeOutputDataRoot(&pProc->Data);
		}
	}

	/// <summary>
	/// Runs the template line in LineBuffer: a #directive, or a line of output. It returns an
	/// error message or null.
	/// </summary>
	internal unsafe static string ProcessLine(TemplateProcessor* pProc)
	{
		// 35 is '#', which marks a directive.
		sbyte* ptr = pProc->LineBuffer;
		string text = null;
		if (*ptr == 35)
		{
			ptr++;
			string directive = ParseName(ref ptr);
			// #for is handled even while skipping, so a nested block's lines and its #endfor are
			// consumed together and blocks stay balanced.
			if (string.Equals(directive, "for", StringComparison.OrdinalIgnoreCase))
			{
				text = ProcessFor(pProc, ptr);
			}
			else if (pProc->Skip != 0)
			{
				// While Skip is raised, directives other than #for are ignored.
				text = null;
			}
			else if (string.Equals(directive, "littleEndian", StringComparison.OrdinalIgnoreCase) && EndOfLine(ptr))
			{
				pProc->ByteOrder = ByteOrderType.little;
			}
			else if (string.Equals(directive, "bigEndian", StringComparison.OrdinalIgnoreCase) && EndOfLine(ptr))
			{
				pProc->ByteOrder = ByteOrderType.big;
			}
			else
			{
				// Trailing text after #littleEndian or #bigEndian fails the EndOfLine test and
				// lands here as an unknown directive.
				text = string.Format("Unknown directive {0}", new string(pProc->LineBuffer));
			}
		}
		else if (pProc->Skip == 0)
		{
			// Plain lines produce output only when not skipping.
			text = OutputLine(pProc, ptr);
		}
		return text;
	}

	/// <summary>
	/// "#for NAME = EXPR to EXPR": runs the lines up to #endfor once for each whole number in the
	/// range, and reads past them unrun when the range is empty.
	/// </summary>
	unsafe static string ProcessFor(TemplateProcessor* pProc, sbyte* ptr)
	{
		// Eight bytes hold "#endfor" and its terminator.
		sbyte* endMarker = stackalloc sbyte[8];
		CopyToNative(endMarker, 8, "#endfor");
		// In a skipped region the header is not parsed; the block is read once to its #endfor
		// without rewinding.
		if (pProc->Skip != 0)
		{
			return ProcessBlock(pProc, endMarker, true);
		}
		SkipSpaces(ref ptr);
		string name = ParseName(ref ptr);
		SkipSpaces(ref ptr);
		// 61 is '='.
		if (name == null || *ptr != 61)
		{
			return "Expected #for NAME = FIRST to LAST";
		}
		ptr++;
		Expr first = ParseExpr(pProc, ref ptr);
		SkipSpaces(ref ptr);
		if (!string.Equals(ParseName(ref ptr), "to", StringComparison.OrdinalIgnoreCase))
		{
			// Expr converts to bool for success. If first parsed, the missing "to" gets the usage
			// message; otherwise first's own error text is returned.
			return first ? "Expected #for NAME = FIRST to LAST" : first.StringVal;
		}
		Expr last = ParseExpr(pProc, ref ptr);
		if (!last)
		{
			return last.StringVal;
		}
		// Both bounds must be numbers; strings and byte streams are rejected.
		if (first.dataType != EDataType.eDouble || last.dataType != EDataType.eDouble)
		{
			return "The range of #for must be numbers";
		}
		if (!EndOfLine(ptr))
		{
			return string.Format("Unexpected text after #for: {0}", new string(ptr));
		}
		// The loop variable lives in this stack frame and is pushed onto Loops. ParseExpr searches
		// from the innermost, so an inner loop hides an outer one of the same name. It is popped
		// before this frame ends.
		SLoopVariable loop = default(SLoopVariable);
		CopyToNative(loop.Name, 64, name);
		loop.Outer = pProc->Loops;
		pProc->Loops = &loop;
		string text = null;
		// Bounds become ints: 1 to 3 runs passes 1, 2 and 3, rewinding after the first two.
		int firstValue = first.GetIntVal();
		int lastValue = last.GetIntVal();
		// An empty range such as 5 to 2 reads the block once with Skip raised, so its lines
		// produce nothing, and the loop below does not run.
		if (firstValue > lastValue)
		{
			pProc->Skip++;
			text = ProcessBlock(pProc, endMarker, true);
			pProc->Skip--;
		}
		for (int i = firstValue; i <= lastValue && text == null; i++)
		{
			loop.Value = i;
			// Only the pass with i equal to lastValue leaves the file after #endfor; an error from
			// any pass ends the loop.
			text = ProcessBlock(pProc, endMarker, i == lastValue);
		}
		// Pops this loop's variable so outer names are visible again.
		pProc->Loops = loop.Outer;
		return text;
	}

	/// <summary>
	/// Text mode writes the line with each ${expression} replaced by its value, then a newline.
	/// Binary mode writes only the bytes of the line's ${...} values.
	/// </summary>
	unsafe static string OutputLine(TemplateProcessor* pProc, sbyte* ptr)
	{
		// line gathers text and bytes gathers byte streams; which one is written depends on
		// Binary.
		System.Text.StringBuilder line = new System.Text.StringBuilder();
		List<byte> bytes = new List<byte>();
		sbyte* start = ptr;
		while (*ptr != 0)
		{
			// Only "${" (36, 123) starts an expression; other characters are later copied as one
			// span from start.
			if (*ptr != 36 || ptr[1] != 123)
			{
				ptr++;
				continue;
			}
			// Appends the literal text before "${". In binary mode this text is gathered but never
			// written.
			line.Append(new string(start, 0, (int)(ptr - start)));
			ptr += 2;
			Expr expr = ParseExpr(pProc, ref ptr);
			if (!expr)
			{
				return expr.StringVal;
			}
			SkipSpaces(ref ptr);
			// 125 is '}'. Every error returns before any write, so a failing line adds nothing to
			// the file.
			if (*ptr != 125)
			{
				return (*ptr == 0) ? "Unclosed ${" : string.Format("Unexpected text in ${{...}}: {0}", new string(ptr));
			}
			start = ++ptr;
			// Each value must match the mode: byte streams only in binary mode, numbers and
			// strings only in text mode.
			if (pProc->Binary != (expr.dataType == EDataType.eByteStream))
			{
				return pProc->Binary ? "Binary mode writes only byte streams" : "A byte stream cannot be written in text mode";
			}
			if (expr.dataType == EDataType.eByteStream)
			{
				bytes.AddRange(expr.ByteData);
			}
			else if (expr.dataType == EDataType.eString)
			{
				line.Append(expr.StringVal);
			}
			else
			{
				// Invariant culture writes 0.5 as "0.5", never with a comma.
				line.Append(expr.DoubleVal.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}
		line.Append(new string(start, 0, (int)(ptr - start)));
		if (pProc->Binary)
		{
			byte[] array = bytes.ToArray();
			fixed (byte* data = array)
			{
				fwrite(data, 1u, (uint)array.Length, pProc->OutputFile);
			}
		}
		else
		{
			string text = line.ToString();
			// Allows three bytes per character plus the terminator; the buffer comes from the
			// native @new and goes back through delete.
			int size = text.Length * 3 + 1;
			sbyte* buffer = (sbyte*)@new((uint)size);
			CopyToNative(buffer, size, text);
			fputs(buffer, pProc->OutputFile);
			// Text mode ends each line with '\n'; binary mode adds nothing after the bytes.
			fputc(10, pProc->OutputFile);
			delete(buffer);
		}
		return null;
	}

	unsafe static void SkipSpaces(ref sbyte* ptr)
	{
		// Also stops at the terminator, so ptr never passes the end of the string.
		while (*ptr != 0 && isspace(*ptr) != 0)
		{
			ptr++;
		}
	}

	unsafe static bool EndOfLine(sbyte* ptr)
	{
		SkipSpaces(ref ptr);
		return *ptr == 0;
	}

	/// <summary>
	/// A name of letters, digits and underscores that does not start with a digit, or null.
	/// </summary>
	unsafe static string ParseName(ref sbyte* ptr)
	{
		sbyte* start = ptr;
		// 95 is '_'.
		if (isalpha(*ptr) == 0 && *ptr != 95)
		{
			return null;
		}
		while (isalnum(*ptr) != 0 || *ptr == 95)
		{
			ptr++;
		}
		return new string(start, 0, (int)(ptr - start));
	}

	/// <summary>
	/// A number (12, 0.5, 0x1F), a "string", a loop variable, or a function with its arguments in
	/// parentheses; an ErrorExpr when the text is none of these.
	/// </summary>
	unsafe static Expr ParseExpr(TemplateProcessor* pProc, ref sbyte* ptr)
	{
		SkipSpaces(ref ptr);
		sbyte* start = ptr;
		// "0x" (48, 120) needs at least one hex digit after it, or the text is read as the number
		// 0 and "x" is left behind.
		if (*ptr == 48 && tolower(ptr[1]) == 120 && isxdigit(ptr[2]) != 0)
		{
			ptr += 2;
			long value = 0;
			for (; isxdigit(*ptr) != 0; ptr++)
			{
				// Hex digits build the value: 0x1F gives 1*16 + 15 = 31.
				value = value * 16 + ((isdigit(*ptr) != 0) ? (*ptr - 48) : (tolower(*ptr) - 97 + 10));
			}
			return new Expr(value);
		}
		// Digits and dots are scanned as one token, so "1.2.3" gets "Bad number".
		// AllowDecimalPoint permits no sign or exponent, so a literal cannot be negative.
		if (isdigit(*ptr) != 0 || (*ptr == 46 && isdigit(ptr[1]) != 0))
		{
			while (isdigit(*ptr) != 0 || *ptr == 46)
			{
				ptr++;
			}
			string number = new string(start, 0, (int)(ptr - start));
			double value;
			if (!double.TryParse(number, System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out value))
			{
				return new ErrorExpr(string.Format("Bad number {0}", number));
			}
			return new Expr(value);
		}
		if (*ptr == 34)
		{
			// No escapes: a string ends at the next quote (34). For "ab", the length end-start-1
			// is 2.
			sbyte* end = strchr(ptr + 1, 34);
			if (end == null)
			{
				return new ErrorExpr("Unclosed string");
			}
			ptr = end + 1;
			return new Expr(new string(start, 1, (int)(end - start) - 1));
		}
		string name = ParseName(ref ptr);
		if (name == null)
		{
			return new ErrorExpr((*ptr == 0) ? "Missing expression" : string.Format("Unexpected text {0}", new string(ptr)));
		}
		// Loop variables are searched before functions, so a loop named like a function hides it.
		for (SLoopVariable* loop = pProc->Loops; loop != null; loop = loop->Outer)
		{
			if (string.Equals(new string(loop->Name), name, StringComparison.OrdinalIgnoreCase))
			{
				return new Expr(loop->Value);
			}
		}
		KeyValuePair<int, TmplFunction> function;
		if (!TmplFunctions.TryGetValue(name, out function))
		{
			return new ErrorExpr(string.Format("Unknown name {0}", name));
		}
		List<Expr> args = new List<Expr>();
		SkipSpaces(ref ptr);
		// Parentheses are optional, so a no-argument function such as FirstChar can be written
		// bare. 40, 44 and 41 are '(', ',' and ')'.
		if (*ptr == 40)
		{
			ptr++;
			SkipSpaces(ref ptr);
			// Arguments are parsed by recursion, so calls can nest.
			while (*ptr != 41)
			{
				Expr arg = ParseExpr(pProc, ref ptr);
				if (!arg)
				{
					return arg;
				}
				args.Add(arg);
				SkipSpaces(ref ptr);
				if (*ptr == 44)
				{
					ptr++;
				}
				else if (*ptr != 41)
				{
					return new ErrorExpr(string.Format("Expected , or ) in the arguments of {0}", name));
				}
			}
			ptr++;
		}
		// The argument count must equal the table's count: Min(1) gives "Min takes 2 argument(s),
		// not 1".
		if (args.Count != function.Key)
		{
			return new ErrorExpr(string.Format("{0} takes {1} argument(s), not {2}", name, function.Key, args.Count));
		}
		return function.Value(pProc, args);
	}
}
