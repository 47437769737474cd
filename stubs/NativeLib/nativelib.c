/*
 * Stand-in for the app's bundled native library libPridaVan_AndroidController_Lib.so, which is not
 * part of this source. It holds only GetUserId, the one entry the app calls: the device id followed by
 * the number of watched ads, written as 14 ASCII characters.
 */
#include <stdio.h>
#include <string.h>

void GetUserId(char *buf, const char *deviceId, int deviceIdLength, int numberOfWatchedAds)
{
    snprintf(buf, 128, "%.*s-ads%010d", deviceIdLength, deviceId, numberOfWatchedAds);
}
