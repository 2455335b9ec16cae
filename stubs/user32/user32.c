/* Stand-in for the two calls of Windows' user32.dll that GrayForm makes to hand a window move to
 * Windows. Mono loads it as libuser32.so from LD_LIBRARY_PATH, which stubs/run sets. No window
 * manager runs here, so the move loop itself is not rebuilt: each call prints one line with its
 * arguments to stderr and returns success. */
#include <stdio.h>

int ReleaseCapture(void)
{
	fprintf(stderr, "ReleaseCapture()\n");
	return 1;
}

int SendMessage(void *hwnd, int wMsg, int wParam, int lParam)
{
	fprintf(stderr, "SendMessage(%p, 0x%x, 0x%x, %d)\n", hwnd, wMsg, wParam, lParam);
	return 1;
}
