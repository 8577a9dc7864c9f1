/* Stand-in for the Win32 user32.dll calls of Utils.CopyToBpp: the screen's device context,
   which the gdi32 stand-in only needs as a handle to make its own device contexts. */
static int screen_dc;

void *GetDC(void *hwnd)
{
	return &screen_dc;
}

int ReleaseDC(void *hwnd, void *hdc)
{
	return 1;
}
