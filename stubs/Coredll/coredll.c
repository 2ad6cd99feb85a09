/* Stand-in for Coredll.dll, Windows CE's system library, with just the two calls MainForm makes.
 * It keeps a value for each window and index; it changes no real window's style.
 * The build compiles it with gcc into libCoredll.so, which Mono loads for DllImport("Coredll.dll"). */
#include <stdint.h>

#define SLOTS 64

static struct { intptr_t hWnd; int nIndex; int value; } kept[SLOTS];
static int count;

static int find(intptr_t hWnd, int nIndex)
{
    int i;
    for (i = 0; i < count; i++)
        if (kept[i].hWnd == hWnd && kept[i].nIndex == nIndex)
            return i;
    return -1;
}

int GetWindowLong(intptr_t hWnd, int nIndex)
{
    int i = find(hWnd, nIndex);
    return i < 0 ? 0 : kept[i].value;
}

int SetWindowLong(intptr_t hWnd, int nIndex, int nNew)
{
    int i = find(hWnd, nIndex), old = 0;
    if (i < 0 && count < SLOTS)
    {
        i = count++;
        kept[i].hWnd = hWnd;
        kept[i].nIndex = nIndex;
    }
    if (i >= 0)
    {
        old = kept[i].value;
        kept[i].value = nNew;
    }
    return old;
}
