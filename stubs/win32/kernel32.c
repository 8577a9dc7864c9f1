/* Stand-in for Win32 kernel32's FreeConsole, which WizardState calls in wizard mode.
   A process here has no Windows console to detach from: it keeps its terminal. */
int FreeConsole(void)
{
	return 1;
}
