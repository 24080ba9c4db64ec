/* Stand-in for SHC9003.dll, the handheld's compass, barometer and thermometer chip that 003's
 * CShc9003 calls, with the entry points it calls. This machine has no such chip, so the readings
 * are those of a handheld lying still: heading (degrees), air pressure (hPa) and temperature
 * (degrees C) from the environment variable SHC9003 as "heading,pressure,temperature", read at
 * each call; without it 0 degrees, 1013.25 hPa and 20 C. The height is the barometric height of
 * the standard atmosphere (1013.25 hPa at 0 m). While calibrating there is no heading (511, which
 * BlueToothApi reads as no compass). Raw units as CShc9003's callers scale them: pressure in
 * 1/100 hPa, height and temperature in tenths. Built by the build as libshc9003.so beside
 * QSurvey.exe and mapped to SHC9003.dll in the program's .config. */
#include <math.h>
#include <stdio.h>
#include <stdlib.h>

static int calibrating;
static const double reference = 1013.25;

static void readings(double *heading, double *pressure, double *temperature)
{
	const char *s = getenv("SHC9003");
	*heading = 0;
	*pressure = 1013.25;
	*temperature = 20;
	if (s != NULL)
		sscanf(s, "%lf,%lf,%lf", heading, pressure, temperature);
}

int Ini9003(void)
{
	calibrating = 0;
	return 1;
}

int GetShcCompassDirection(void)
{
	double h, p, t;
	if (calibrating)
		return 511;
	readings(&h, &p, &t);
	return (int)lround(fmod(fmod(h, 360) + 360, 360)) % 360;
}

int ShcCompassAdjMode(void)
{
	calibrating = 1;
	return 1;
}

int ShcQuitAdjMode(void)
{
	int was = calibrating;
	calibrating = 0;
	return was;
}

int GetShcAirPressure(void)
{
	double h, p, t;
	readings(&h, &p, &t);
	return (int)lround(p * 100);
}

int GetShcHeight(void)
{
	double h, p, t;
	readings(&h, &p, &t);
	return (int)lround(44330.0 * (1 - pow(p / reference, 1 / 5.255)) * 10);
}

int GetShcTemperature(void)
{
	double h, p, t;
	readings(&h, &p, &t);
	return (int)lround(t * 10);
}
