/*
 * Stand-in for the GDI32.dll and USER32.dll functions that src/Module1.cs imports, for Mono
 * off Windows; it is not Windows' GDI. Under Mono, Graphics.GetHdc hands out libgdiplus'
 * GpGraphics* and Font.ToHfont its GpFont*, so each function here hands its work on to
 * libgdiplus' flat API, with fontconfig for a font's characters: as in GDI, a character that
 * the font lacks is drawn and measured as the font's default one. It also holds
 * wcstombs16, which the program's App.config maps msvcr80's wcstombs to, since the program
 * passes 16-bit wchar_t strings where libc reads 32-bit ones.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <math.h>
#include <fontconfig/fontconfig.h>

typedef void GpGraphics, GpFont, GpFontFamily, GpBrush, GpMatrix, GpStringFormat, GpPath;
typedef struct { float X, Y, Width, Height; } RectF;
typedef struct { float eM11, eM12, eM21, eM22, eDx, eDy; } XFORM;
typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct { float abcfA, abcfB, abcfC; } ABCFLOAT;
typedef struct {
	int32_t tmHeight, tmAscent, tmDescent, tmInternalLeading, tmExternalLeading;
	int32_t tmAveCharWidth, tmMaxCharWidth, tmWeight, tmOverhang;
	int32_t tmDigitizedAspectX, tmDigitizedAspectY;
	uint16_t tmFirstChar, tmLastChar, tmDefaultChar, tmBreakChar;
	uint8_t tmItalic, tmUnderlined, tmStruckOut, tmPitchAndFamily, tmCharSet;
} TEXTMETRICW;

int GdipDrawString (GpGraphics *, const uint16_t *, int, const GpFont *, const RectF *, const GpStringFormat *, const GpBrush *);
int GdipMeasureString (GpGraphics *, const uint16_t *, int, const GpFont *, const RectF *, const GpStringFormat *, RectF *, int *, int *);
int GdipCreateSolidFill (uint32_t, GpBrush **);
int GdipSetSolidFillColor (GpBrush *, uint32_t);
int GdipDeleteBrush (GpBrush *);
int GdipFillRectangleI (GpGraphics *, GpBrush *, int, int, int, int);
int GdipCreateMatrix2 (float, float, float, float, float, float, GpMatrix **);
int GdipDeleteMatrix (GpMatrix *);
int GdipSetWorldTransform (GpGraphics *, GpMatrix *);
int GdipResetWorldTransform (GpGraphics *);
int GdipMultiplyWorldTransform (GpGraphics *, GpMatrix *, int);
int GdipGetFamily (GpFont *, GpFontFamily **);
int GdipDeleteFontFamily (GpFontFamily *);
int GdipGetFamilyName (const GpFontFamily *, uint16_t *, uint16_t);
int GdipGetFontStyle (GpFont *, int *);
int GdipGetFontSize (GpFont *, float *);
int GdipGetFontUnit (GpFont *, int *);
int GdipGetCellAscent (const GpFontFamily *, int, uint16_t *);
int GdipGetCellDescent (const GpFontFamily *, int, uint16_t *);
int GdipGetEmHeight (const GpFontFamily *, int, uint16_t *);
int GdipGetLineSpacing (const GpFontFamily *, int, uint16_t *);
int GdipGetDpiY (GpGraphics *, float *);
int GdipStringFormatGetGenericTypographic (GpStringFormat **);
int GdipCloneStringFormat (const GpStringFormat *, GpStringFormat **);
int GdipSetStringFormatFlags (GpStringFormat *, int);
int GdipDeleteStringFormat (GpStringFormat *);
int GdipGetDC (GpGraphics *, void **);
int GdipCreatePath (int, GpPath **);
int GdipAddPathString (GpPath *, const uint16_t *, int, const GpFontFamily *, int, float, const RectF *, const GpStringFormat *);
int GdipGetPathWorldBounds (GpPath *, RectF *, const GpMatrix *, const void *);
int GdipDeletePath (GpPath *);
int GdipReleaseDC (GpGraphics *, void *);

size_t wcstombs16 (char *dst, const uint16_t *src, size_t n);

/* What GDI keeps in a DC, for each GpGraphics handed out as one. */
typedef struct DC { GpGraphics *graphics; GpFont *font; uint32_t textColor; int bkMode, graphicsMode; struct DC *next; } DC;
static DC *dcs;

/* The brushes CreateSolidBrush made, the only objects DeleteObject frees. */
typedef struct Brush { GpBrush *brush; struct Brush *next; } Brush;
static Brush *brushes;

static DC *dc_of (GpGraphics *graphics)
{
	DC *dc;
	for (dc = dcs; dc; dc = dc->next)
		if (dc->graphics == graphics)
			return dc;
	dc = calloc (1, sizeof (DC));
	dc->graphics = graphics;
	dc->bkMode = 2;        /* OPAQUE */
	dc->graphicsMode = 1;  /* GM_COMPATIBLE */
	dc->next = dcs;
	dcs = dc;
	return dc;
}

/*
 * libgdiplus refuses to draw on a graphics while its DC is handed out, so each call that
 * draws or reads the graphics lends the DC back for its length: unbusy, then busy again
 * (when it was out).
 */
static int unbusy (GpGraphics *graphics)
{
	return GdipReleaseDC (graphics, graphics) == 0;
}

static void busy (GpGraphics *graphics, int wasOut)
{
	void *hdc;
	if (wasOut)
		GdipGetDC (graphics, &hdc);
}

static uint32_t argb_of (uint32_t colorref)
{
	return 0xFF000000u | ((colorref & 0xFF) << 16) | (colorref & 0xFF00) | ((colorref >> 16) & 0xFF);
}

/* The typographic format, with trailing spaces measured so that a space has its advance. */
static GpStringFormat *typographic (void)
{
	static GpStringFormat *format;
	if (!format) {
		GpStringFormat *generic;
		GdipStringFormatGetGenericTypographic (&generic);
		GdipCloneStringFormat (generic, &format);
		GdipSetStringFormatFlags (format, 0x4000 | 0x1000 | 0x0800); /* NoClip, NoWrap, MeasureTrailingSpaces */
	}
	return format;
}

/* The first and last code of a charset, capped at 0xFFFF. */
static void char_range (FcCharSet *charset, uint16_t *first, uint16_t *last)
{
	FcChar32 map[FC_CHARSET_MAP_SIZE], next, page, c;
	int found = 0;
	*first = *last = 0;
	if (!charset)
		return;
	for (page = FcCharSetFirstPage (charset, map, &next); page != FC_CHARSET_DONE; page = FcCharSetNextPage (charset, map, &next)) {
		for (c = 0; c < FC_CHARSET_MAP_SIZE * 32; c++) {
			if (map[c / 32] & (1u << (c % 32))) {
				if (!found) { *first = page + c > 0xFFFF ? 0xFFFF : page + c; found = 1; }
				*last = page + c > 0xFFFF ? 0xFFFF : page + c;
			}
		}
	}
}

/* The charset of the font that fontconfig gives for a family, kept by family name. */
typedef struct Charset { char name[128]; FcCharSet *charset; uint16_t first, last; struct Charset *next; } Charset;
static Charset *charsets;

static Charset *charset_of (GpFont *font)
{
	GpFontFamily *family;
	uint16_t name16[33];
	char name[128];
	Charset *c;
	FcPattern *pattern, *match;
	FcCharSet *charset;
	FcResult result;

	if (!font || GdipGetFamily (font, &family) != 0)
		return NULL;
	memset (name16, 0, sizeof (name16));
	memset (name, 0, sizeof (name));
	GdipGetFamilyName (family, name16, 0);
	GdipDeleteFontFamily (family);
	wcstombs16 (name, name16, sizeof (name) - 1);
	for (c = charsets; c; c = c->next)
		if (strcmp (c->name, name) == 0)
			return c;

	c = calloc (1, sizeof (Charset));
	strcpy (c->name, name);
	pattern = FcPatternBuild (NULL, FC_FAMILY, FcTypeString, name, (char *) 0);
	FcConfigSubstitute (NULL, pattern, FcMatchPattern);
	FcDefaultSubstitute (pattern);
	match = FcFontMatch (NULL, pattern, &result);
	if (match && FcPatternGetCharSet (match, FC_CHARSET, 0, &charset) == FcResultMatch)
		c->charset = FcCharSetCopy (charset);
	if (match) FcPatternDestroy (match);
	FcPatternDestroy (pattern);
	char_range (c->charset, &c->first, &c->last);
	c->next = charsets;
	charsets = c;
	return c;
}

/*
 * GDI draws and measures a font's default character for one that the font lacks, where
 * libgdiplus would fall back to another font; the default character here is the font's first.
 */
static uint16_t drawn_char (DC *dc, uint16_t ch)
{
	Charset *c = charset_of (dc->font);
	if (!c || !c->charset || FcCharSetHasChar (c->charset, ch))
		return ch;
	return c->first;
}

/* The font's em size in pixels at the graphics' resolution. */
static float em_pixels (GpGraphics *hdc, GpFont *font)
{
	int unit, out;
	float size, dpi = 96;
	GdipGetFontSize (font, &size);
	GdipGetFontUnit (font, &unit);
	out = unbusy (hdc);
	GdipGetDpiY (hdc, &dpi);
	busy (hdc, out);
	switch (unit) {
	case 3: return size * dpi / 72;      /* UnitPoint */
	case 4: return size * dpi;           /* UnitInch */
	case 5: return size * dpi / 300;     /* UnitDocument */
	case 6: return size * dpi / 25.4f;   /* UnitMillimeter */
	default: return size;                /* UnitWorld, UnitPixel */
	}
}

void *SelectObject (GpGraphics *hdc, void *object)
{
	DC *dc = dc_of (hdc);
	void *old = dc->font;
	dc->font = object;
	return old;
}

int SetGraphicsMode (GpGraphics *hdc, int mode)
{
	DC *dc = dc_of (hdc);
	int old = dc->graphicsMode;
	dc->graphicsMode = mode;
	return old;
}

int SetBkMode (GpGraphics *hdc, int mode)
{
	DC *dc = dc_of (hdc);
	int old = dc->bkMode;
	dc->bkMode = mode;
	return old;
}

uint32_t SetTextColor (GpGraphics *hdc, uint32_t color)
{
	DC *dc = dc_of (hdc);
	uint32_t old = dc->textColor;
	dc->textColor = color;
	return old;
}

GpBrush *CreateSolidBrush (uint32_t color)
{
	Brush *b = calloc (1, sizeof (Brush));
	GdipCreateSolidFill (argb_of (color), &b->brush);
	b->next = brushes;
	brushes = b;
	return b->brush;
}

int DeleteObject (void *object)
{
	Brush **p;
	for (p = &brushes; *p; p = &(*p)->next) {
		if ((*p)->brush == object) {
			Brush *b = *p;
			*p = b->next;
			GdipDeleteBrush (b->brush);
			free (b);
			break;
		}
	}
	return object != NULL;
}

int FillRect (GpGraphics *hdc, const RECT *rect, GpBrush *brush)
{
	int out = unbusy (hdc);
	int status = GdipFillRectangleI (hdc, brush, rect->left, rect->top, rect->right - rect->left, rect->bottom - rect->top);
	busy (hdc, out);
	return status == 0;
}

int SetWorldTransform (GpGraphics *hdc, const XFORM *x)
{
	GpMatrix *m;
	int status, out = unbusy (hdc);
	GdipCreateMatrix2 (x->eM11, x->eM12, x->eM21, x->eM22, x->eDx, x->eDy, &m);
	status = GdipSetWorldTransform (hdc, m);
	GdipDeleteMatrix (m);
	busy (hdc, out);
	return status == 0;
}

int ModifyWorldTransform (GpGraphics *hdc, const XFORM *x, uint32_t mode)
{
	GpMatrix *m;
	int status, out = unbusy (hdc);
	if (mode == 1) { /* MWT_IDENTITY */
		status = GdipResetWorldTransform (hdc);
	} else {
		GdipCreateMatrix2 (x->eM11, x->eM12, x->eM21, x->eM22, x->eDx, x->eDy, &m);
		/* MWT_LEFTMULTIPLY applies the new transform first: GDI+'s MatrixOrderPrepend (0). */
		status = GdipMultiplyWorldTransform (hdc, m, mode == 2 ? 0 : 1);
		GdipDeleteMatrix (m);
	}
	busy (hdc, out);
	return status == 0;
}

int TextOutW (GpGraphics *hdc, int x, int y, const uint16_t *text, int length)
{
	DC *dc = dc_of (hdc);
	/* libgdiplus draws antialiased text half a pixel right and down of where its outline is. */
	RectF at = { x - 0.5f, y - 0.5f, 0, 0 };
	GpBrush *brush;
	uint16_t *drawn = malloc ((length + 1) * sizeof (uint16_t));
	int i, status, out = unbusy (hdc);
	for (i = 0; i < length; i++)
		drawn[i] = drawn_char (dc, text[i]);
	GdipCreateSolidFill (argb_of (dc->textColor), &brush);
	status = GdipDrawString (hdc, drawn, length, dc->font, &at, typographic (), brush);
	free (drawn);
	GdipDeleteBrush (brush);
	busy (hdc, out);
	return status == 0;
}

/*
 * B is the width of the character's ink and A how far right of the pen it starts, both from
 * the bounds of its outline; A + B + C is its advance, GdipMeasureString's typographic width.
 */
int GetCharABCWidthsFloatW (GpGraphics *hdc, uint32_t first, uint32_t last, ABCFLOAT *widths)
{
	DC *dc = dc_of (hdc);
	RectF at = { 0, 0, 0, 0 }, box, ink;
	GpFontFamily *family;
	GpPath *path;
	uint32_t c;
	int style, status;
	float px;
	if (!dc->font || GdipGetFamily (dc->font, &family) != 0)
		return 0;
	GdipGetFontStyle (dc->font, &style);
	px = em_pixels (hdc, dc->font);
	int out = unbusy (hdc);
	for (c = first, status = 0; c <= last && status == 0; c++, widths++) {
		uint16_t ch = drawn_char (dc, (uint16_t) c);
		box.Width = 0;
		ink.X = ink.Width = 0;
		status = GdipMeasureString (hdc, &ch, 1, dc->font, &at, typographic (), &box, NULL, NULL);
		GdipCreatePath (0, &path);
		GdipAddPathString (path, &ch, 1, family, style, px, &at, typographic ());
		GdipGetPathWorldBounds (path, &ink, NULL, NULL);
		GdipDeletePath (path);
		widths->abcfA = ink.Width > 0 ? ink.X : 0;
		widths->abcfB = ink.Width > 0 ? ink.Width : 0;
		widths->abcfC = box.Width - widths->abcfA - widths->abcfB;
	}
	busy (hdc, out);
	GdipDeleteFontFamily (family);
	return status == 0;
}

int GetTextMetricsW (GpGraphics *hdc, TEXTMETRICW *tm)
{
	DC *dc = dc_of (hdc);
	GpFontFamily *family;
	Charset *charset;
	int style;
	float px;
	uint16_t ascent, descent, em, spacing;

	memset (tm, 0, sizeof (*tm));
	if (!dc->font || GdipGetFamily (dc->font, &family) != 0)
		return 0;
	GdipGetFontStyle (dc->font, &style);
	px = em_pixels (hdc, dc->font);
	GdipGetCellAscent (family, style, &ascent);
	GdipGetCellDescent (family, style, &descent);
	GdipGetEmHeight (family, style, &em);
	GdipGetLineSpacing (family, style, &spacing);
	if (em == 0) em = 1;

	tm->tmAscent = (int32_t) ceilf (ascent * px / em);
	tm->tmDescent = (int32_t) ceilf (descent * px / em);
	tm->tmHeight = tm->tmAscent + tm->tmDescent;
	tm->tmInternalLeading = tm->tmHeight - (int32_t) (px + 0.5f);
	tm->tmExternalLeading = (int32_t) (spacing * px / em + 0.5f) - tm->tmHeight;
	if (tm->tmInternalLeading < 0) tm->tmInternalLeading = 0;
	if (tm->tmExternalLeading < 0) tm->tmExternalLeading = 0;
	tm->tmWeight = (style & 1) ? 700 : 400;
	tm->tmItalic = (style & 2) ? 1 : 0;
	charset = charset_of (dc->font);
	if (charset) {
		tm->tmFirstChar = tm->tmDefaultChar = charset->first;
		tm->tmLastChar = charset->last;
	}
	GdipDeleteFontFamily (family);
	return 1;
}

/* msvcr80's wcstombs over 16-bit wchar_t, writing UTF-8. */
size_t wcstombs16 (char *dst, const uint16_t *src, size_t n)
{
	size_t out = 0;
	for (; *src; src++) {
		uint32_t c = *src;
		char bytes[4];
		size_t len, i;
		if (c >= 0xD800 && c < 0xDC00 && src[1] >= 0xDC00 && src[1] < 0xE000) {
			c = 0x10000 + ((c - 0xD800) << 10) + (src[1] - 0xDC00);
			src++;
		}
		if (c < 0x80) { bytes[0] = (char) c; len = 1; }
		else if (c < 0x800) { bytes[0] = (char) (0xC0 | (c >> 6)); bytes[1] = (char) (0x80 | (c & 0x3F)); len = 2; }
		else if (c < 0x10000) { bytes[0] = (char) (0xE0 | (c >> 12)); bytes[1] = (char) (0x80 | ((c >> 6) & 0x3F)); bytes[2] = (char) (0x80 | (c & 0x3F)); len = 3; }
		else { bytes[0] = (char) (0xF0 | (c >> 18)); bytes[1] = (char) (0x80 | ((c >> 12) & 0x3F)); bytes[2] = (char) (0x80 | ((c >> 6) & 0x3F)); bytes[3] = (char) (0x80 | (c & 0x3F)); len = 4; }
		if (dst) {
			if (out + len > n)
				return out;
			for (i = 0; i < len; i++)
				dst[out + i] = bytes[i];
		}
		out += len;
	}
	if (dst && out < n)
		dst[out] = 0;
	return out;
}
