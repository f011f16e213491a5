/*
 * Stand-in for the few user32/gdi32 calls of the Excel add-in's layout code (ExcelLayoutTool):
 * no Windows display or font renderer here. A screen of 96 dots per inch; device contexts and
 * fonts are plain handles; a glyph cannot be measured (GetCharABCWidthsFloatA fails), which the
 * caller answers with its own default width.
 */
#define EXPORT __attribute__((visibility("default")))

static int selected_font = 0;
static int next_font = 1;

EXPORT int GetDC(void *hwnd) { return 1; }
EXPORT int ReleaseDC(void *hwnd, void *hdc) { return 1; }
EXPORT int FindWindowA(const char *class_name, const char *window_name) { return 0; }

/* LOGPIXELSX (88) and LOGPIXELSY (90); other capabilities are unknown (0). */
EXPORT int GetDeviceCaps(void *hdc, int index) { return index == 88 || index == 90 ? 96 : 0; }

EXPORT int CreateFontA(int height, int width, int escapement, int orientation, int weight, int italic, int underline,
	int strike_out, unsigned int char_set, unsigned int out_precision, unsigned int clip_precision, unsigned int quality,
	unsigned int pitch_and_family, const char *face)
{
	return next_font++;
}

EXPORT int SelectObject(void *hdc, void *object)
{
	int previous = selected_font;
	selected_font = (int)(long)object;
	return previous;
}

EXPORT int DeleteObject(void *object) { return 1; }

EXPORT int GetCharABCWidthsFloatA(void *hdc, unsigned int first, unsigned int last, void *abc) { return 0; }
