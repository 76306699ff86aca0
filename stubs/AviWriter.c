/* SKELETON */
void *CreateAvi(int a, const char *b, void *c, void *d) { return 0; }
int AddFrame(void *a, void *b) { return 0; }
void ShutdownAvi(void *a) { }
