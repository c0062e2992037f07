/* Stand-in for the two calls of Windows' Kernel32.dll that PerformanceCounter imports:
   a monotonic clock counted in nanoseconds. Mapped to it by src/App.config. */
#include <stdint.h>
#include <time.h>

int QueryPerformanceCounter(int64_t *count)
{
	struct timespec t;
	clock_gettime(CLOCK_MONOTONIC, &t);
	*count = (int64_t)t.tv_sec * 1000000000 + t.tv_nsec;
	return 1;
}

int QueryPerformanceFrequency(int64_t *freq)
{
	*freq = 1000000000;
	return 1;
}
