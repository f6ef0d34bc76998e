/*
 * Stand-in for the two User32 calls that the plug-in imports, FindWindow and PostMessage, done on
 * the X server that Mono's Windows Forms draws on. Built as libUser32.Dll.so, the name Mono looks
 * for when it loads "User32.Dll".
 */
#include <string.h>
#include <X11/Xlib.h>

/* The window under w whose title is name, as the handle Mono knows: its one child window. */
static Window find(Display *display, Window w, const char *name)
{
	Window root, parent, *children = NULL, found = 0;
	unsigned int count = 0, i;
	char *title = NULL;
	int same = XFetchName(display, w, &title) && strcmp(title, name) == 0;

	if (title != NULL)
		XFree(title);
	if (!XQueryTree(display, w, &root, &parent, &children, &count))
		return 0;
	if (same && count > 0)
		found = children[0];
	for (i = 0; i < count && found == 0; i++)
		found = find(display, children[i], name);
	if (children != NULL)
		XFree(children);
	return found;
}

int FindWindow(const char *className, const char *windowName)
{
	Display *display = XOpenDisplay(NULL);
	Window found;

	if (display == NULL)
		return 0;
	found = find(display, DefaultRootWindow(display), windowName);
	XCloseDisplay(display);
	return (int)found;
}

/* Posts as Mono's own PostMessage does: a ClientMessage that its message loop hands to WndProc. */
int PostMessage(int hWnd, int message, int wParam, int lParam)
{
	Display *display;
	XEvent event;

	if (hWnd == 0 || (display = XOpenDisplay(NULL)) == NULL)
		return 0;
	memset(&event, 0, sizeof(event));
	event.xclient.type = ClientMessage;
	event.xclient.window = hWnd;
	event.xclient.message_type = XInternAtom(display, "_SWF_PostMessageAtom", False);
	event.xclient.format = 32;
	event.xclient.data.l[0] = hWnd;
	event.xclient.data.l[1] = message;
	event.xclient.data.l[2] = wParam;
	event.xclient.data.l[3] = lParam;
	XSendEvent(display, hWnd, False, NoEventMask, &event);
	XCloseDisplay(display);
	return 1;
}
