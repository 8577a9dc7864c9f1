/* Stand-in for segment_dll.dll's Init, the licence and trial check of the segmentation DLL.
   It always refuses: no registration text and 0 trial days left. */
void Init(char *info1, int info2, int *info3)
{
	if (info2 > 0)
		info1[0] = '\0';
	*info3 = 0;
}
