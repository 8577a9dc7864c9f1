/* Stand-in for the Win32 gdi32.dll calls of Utils.CopyToBpp, which don't exist here.
   Under Mono an HBITMAP is a libgdiplus bitmap: Bitmap.GetHbitmap gives one and Image.FromHbitmap
   clones one. A DIB section is such a bitmap (32 bpp) with the DIB's colour table; BitBlt into it
   puts the colour table's nearest colour of each source pixel, so a 1 bpp DIB holds only black and white. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

extern int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, unsigned char *scan0, void **bitmap);
extern int GdipBitmapGetPixel(void *bitmap, int x, int y, uint32_t *argb);
extern int GdipBitmapSetPixel(void *bitmap, int x, int y, uint32_t argb);
extern int GdipDisposeImage(void *image);

#define PIXEL_FORMAT_32BPP_ARGB 0x0026200A

typedef struct {
	uint32_t biSize;
	int32_t biWidth, biHeight;
	int16_t biPlanes, biBitCount;
	uint32_t biCompression, biSizeImage;
	int32_t biXPelsPerMeter, biYPelsPerMeter;
	uint32_t biClrUsed, biClrImportant;
	uint32_t colors[256]; /* RGBQUAD: blue in the low byte */
} BITMAPINFO;

typedef struct Dib {
	void *bitmap;
	int numColors;
	uint32_t colors[256];
	struct Dib *next;
} Dib;

typedef struct {
	void *selected;
} Dc;

static Dib *dibs;

static Dib *find_dib(void *bitmap)
{
	Dib *dib;
	for (dib = dibs; dib != NULL; dib = dib->next)
		if (dib->bitmap == bitmap)
			return dib;
	return NULL;
}

void *CreateDIBSection(void *hdc, const BITMAPINFO *bmi, unsigned int usage, void **bits, void *section, unsigned int offset)
{
	void *bitmap = NULL;
	Dib *dib;
	if (GdipCreateBitmapFromScan0(bmi->biWidth, abs(bmi->biHeight), 0, PIXEL_FORMAT_32BPP_ARGB, NULL, &bitmap) != 0)
		return NULL;
	dib = calloc(1, sizeof(Dib));
	dib->bitmap = bitmap;
	if (bmi->biBitCount <= 8) {
		dib->numColors = bmi->biClrUsed ? (int)bmi->biClrUsed : 1 << bmi->biBitCount;
		memcpy(dib->colors, bmi->colors, sizeof(uint32_t) * dib->numColors);
	}
	dib->next = dibs;
	dibs = dib;
	if (bits != NULL)
		*bits = NULL;
	return bitmap;
}

void *CreateCompatibleDC(void *hdc)
{
	return calloc(1, sizeof(Dc));
}

void *SelectObject(void *hdc, void *object)
{
	Dc *dc = hdc;
	void *previous = dc->selected;
	dc->selected = object;
	return previous;
}

static uint32_t nearest_color(const Dib *dib, uint32_t argb)
{
	int i, best = 0;
	long bestDistance = -1;
	for (i = 0; i < dib->numColors; i++) {
		long dr = (long)((argb >> 16) & 255) - ((dib->colors[i] >> 16) & 255);
		long dg = (long)((argb >> 8) & 255) - ((dib->colors[i] >> 8) & 255);
		long db = (long)(argb & 255) - (dib->colors[i] & 255);
		long distance = dr * dr + dg * dg + db * db;
		if (bestDistance < 0 || distance < bestDistance) {
			bestDistance = distance;
			best = i;
		}
	}
	return dib->colors[best];
}

int BitBlt(void *hdcDst, int xDst, int yDst, int width, int height, void *hdcSrc, int xSrc, int ySrc, int rop)
{
	Dc *dst = hdcDst, *src = hdcSrc;
	Dib *dib = find_dib(dst->selected);
	int x, y;
	for (y = 0; y < height; y++) {
		for (x = 0; x < width; x++) {
			uint32_t argb;
			if (GdipBitmapGetPixel(src->selected, xSrc + x, ySrc + y, &argb) != 0)
				continue;
			if (dib != NULL && dib->numColors > 0)
				argb = nearest_color(dib, argb);
			GdipBitmapSetPixel(dst->selected, xDst + x, yDst + y, 0xFF000000u | argb);
		}
	}
	return 1;
}

int DeleteDC(void *hdc)
{
	free(hdc);
	return 1;
}

int DeleteObject(void *object)
{
	Dib **link;
	for (link = &dibs; *link != NULL; link = &(*link)->next) {
		if ((*link)->bitmap == object) {
			Dib *dib = *link;
			*link = dib->next;
			free(dib);
			break;
		}
	}
	return GdipDisposeImage(object) == 0;
}
