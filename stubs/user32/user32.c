/*
 * Stand-in for user32's LockWindowUpdate, which Mono lacks: under X11 there is no such redraw lock, so the call
 * succeeds and nothing is locked. SQLdoctor.exe.config maps only this entry of user32.dll here.
 */
int LockWindowUpdate(void *hWndLock)
{
    (void)hWndLock;
    return 1;
}
