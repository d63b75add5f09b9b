/* Stand-in for hidapi with one Mark I board behind it: the board can't be had here. hid_open
 * answers the board's two ids (MarkIController.VendorId and ProductId) with a handle below 2 GiB;
 * hid_write takes a report on an open handle and writes it as one line of hex bytes to the file
 * that MARKI_DEVICE_LOG names, or to standard error where it is unset. src/Program.csproj builds
 * this file and Program.dll.config maps hidapi to it. */
#include <stdio.h>
#include <stdlib.h>
#include <wchar.h>

#define MARK_I_VENDOR_ID 0x4D49
#define MARK_I_PRODUCT_ID 0x0001

typedef struct hid_device_ hid_device;

/* The runtime stand-in's operator new, which hands out blocks below 2 GiB. */
void *new(unsigned int size);

hid_device *hid_open(unsigned short vendor_id, unsigned short product_id, const wchar_t *serial_number)
{
	(void)serial_number;
	if (vendor_id != MARK_I_VENDOR_ID || product_id != MARK_I_PRODUCT_ID)
		return NULL;
	return new(1);
}

int hid_write(hid_device *device, const unsigned char *data, size_t length)
{
	if (device == NULL)
		return -1;
	const char *path = getenv("MARKI_DEVICE_LOG");
	FILE *log = path != NULL ? fopen(path, "a") : stderr;
	if (log == NULL)
		return -1;
	for (size_t i = 0; i < length; i++)
		fprintf(log, i == 0 ? "%02x" : " %02x", data[i]);
	fputc('\n', log);
	if (log != stderr)
		fclose(log);
	return (int)length;
}
