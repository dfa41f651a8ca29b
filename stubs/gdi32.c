/* Stand-in for Windows gdi32's AddFontMemResourceEx, which Mono's libgdiplus lacks. It registers
   nothing: it reports one font through the count pointer and returns a non-null handle. */
void *AddFontMemResourceEx(void *font, unsigned int size, void *reserved, unsigned int *count){
	if(count) *count = 1;
	return (void *)1;
}
