/* Stand-in for the Windows C runtime, C++ runtime and kernel32 functions that Module1 imports and
 * calls. Linux has none of them, so each is done here with glibc. Module1 keeps pointers in 32-bit
 * ints, so every block and handle handed out lies below 2 GiB. src/Program.csproj builds this file
 * and Program.dll.config maps each import library to it. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <sys/mman.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

#define LOW_START 0x10000000UL
#define LOW_END 0x80000000UL
#define BLOCK_HEADER 16

static uintptr_t next_block = LOW_START;

/* operator new: fresh (zeroed) pages below 2 GiB, the mapping's length kept before the block. */
void *new(unsigned int size)
{
	size_t page = (size_t)sysconf(_SC_PAGESIZE);
	size_t length = (size + BLOCK_HEADER + page - 1) / page * page;
	for (size_t tries = (LOW_END - LOW_START) / page; tries != 0; tries--) {
		uintptr_t hint = __atomic_fetch_add(&next_block, length, __ATOMIC_RELAXED);
		if (hint + length > LOW_END) {
			__atomic_store_n(&next_block, LOW_START, __ATOMIC_RELAXED);
			continue;
		}
		void *block = mmap((void *)hint, length, PROT_READ | PROT_WRITE,
			MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED_NOREPLACE, -1, 0);
		if (block == (void *)hint) {
			*(size_t *)block = length;
			return (char *)block + BLOCK_HEADER;
		}
		if (block != MAP_FAILED)
			munmap(block, length);
	}
	return NULL;
}

/* operator delete */
void delete(void *pointer)
{
	if (pointer != NULL) {
		char *block = (char *)pointer - BLOCK_HEADER;
		munmap(block, *(size_t *)block);
	}
}

/* kernel32's Sleep, in milliseconds; a signal (the runtime's own, for one) does not cut it short. */
void Sleep(unsigned int milliseconds)
{
	struct timespec time = { milliseconds / 1000, (long)(milliseconds % 1000) * 1000000L };
	while (nanosleep(&time, &time) != 0 && errno == EINTR)
		continue;
}

/* A C file as Module1 holds it: a block below 2 GiB that holds glibc's FILE. The functions below
 * take such a handle under the C runtime's names and pass glibc's FILE on to glibc's function of
 * the same name. */
struct low_file {
	FILE *file;
};

/* glibc's function of that name, looked up once. */
#define GLIBC(name) ({ \
	static __typeof__(&name) glibc_##name; \
	if (glibc_##name == NULL) \
		glibc_##name = (__typeof__(&name))dlsym(RTLD_NEXT, #name); \
	glibc_##name; })
#define GLIBC_FILE(handle) (((struct low_file *)(handle))->file)

/* std::_Fiopen: the C++ open mode (in 1, out 2, ate 4, app 8, trunc 16, binary 32) as an fopen
 * mode; any other mix does not open. */
FILE *_Fiopen(const char *name, int mode, int prot)
{
	static const struct {
		int mode;
		const char *fopen_mode;
	} modes[] = {
		{ 2, "w" }, { 2 | 16, "w" }, { 2 | 8, "a" }, { 8, "a" }, { 1, "r" },
		{ 1 | 2, "r+" }, { 1 | 2 | 16, "w+" }, { 1 | 2 | 8, "a+" }, { 1 | 8, "a+" },
	};
	(void)prot;
	for (size_t i = 0; i < sizeof modes / sizeof modes[0]; i++) {
		if (modes[i].mode != (mode & ~(4 | 32)))
			continue;
		FILE *file = fopen(name, modes[i].fopen_mode);
		if (file == NULL)
			return NULL;
		if ((mode & 4) != 0 && fseek(file, 0, SEEK_END) != 0) {
			fclose(file);
			return NULL;
		}
		struct low_file *handle = new(sizeof *handle);
		handle->file = file;
		return (FILE *)handle;
	}
	return NULL;
}

int fgetc(FILE *handle)
{
	return GLIBC(fgetc)(GLIBC_FILE(handle));
}

int fputc(int c, FILE *handle)
{
	return GLIBC(fputc)(c, GLIBC_FILE(handle));
}

int ungetc(int c, FILE *handle)
{
	return GLIBC(ungetc)(c, GLIBC_FILE(handle));
}

/* Windows numbers the modes _IOFBF 0, _IOLBF 0x40, _IONBF 4; any other is refused. */
int setvbuf(FILE *handle, char *buffer, int mode, size_t size)
{
	int glibc_mode = mode == 0 ? _IOFBF : mode == 0x40 ? _IOLBF : mode == 4 ? _IONBF : -1;
	if (glibc_mode == -1)
		return -1;
	return GLIBC(setvbuf)(GLIBC_FILE(handle), buffer, glibc_mode, size);
}

void _lock_file(FILE *handle)
{
	flockfile(GLIBC_FILE(handle));
}

void _unlock_file(FILE *handle)
{
	funlockfile(GLIBC_FILE(handle));
}

/* The 48-byte Windows struct _stat64i32: mode at 6, 32-bit size at 20, then 64-bit access,
 * modification and change times at 24, 32 and 40. */
int _stat64i32(const char *path, unsigned char *buffer)
{
	struct stat status;
	if (stat(path, &status) != 0)
		return -1;
	memset(buffer, 0, 48);
	*(uint16_t *)(buffer + 6) = (uint16_t)status.st_mode;
	*(int32_t *)(buffer + 20) = (int32_t)status.st_size;
	*(int64_t *)(buffer + 24) = status.st_atime;
	*(int64_t *)(buffer + 32) = status.st_mtime;
	*(int64_t *)(buffer + 40) = status.st_ctime;
	return 0;
}

/* The codecvt<char, char> facet's _Getcat: a new converter where none is given, in category 2.
 * A char-to-char converter never converts. */
unsigned int _Getcat(void **facet, const void *locale)
{
	(void)locale;
	if (facet != NULL && *facet == NULL)
		*facet = new(4);
	return 2;
}

/* codecvt_base::always_noconv */
unsigned char always_noconv(const void *converter)
{
	(void)converter;
	return 1;
}
