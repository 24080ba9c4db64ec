/* Stand-in for ZCore.dll, the handheld's hardware library (010 ZCore): the entry
 * points the program calls outside its own Windows CE checks. The Bluetooth and GPRS modems are
 * power switches kept here; the handheld model check is not offered (on other platforms ZCore
 * reports the model as unknown without calling it). Built by the build as libzcore.so and mapped
 * to ZCore.dll in the program's .config. */
static int bt_power;
static int gprs_power;

int Initialize(void)
{
	return 0;
}

void OpenBT(void)
{
	bt_power = 1;
}

void CloseBT(void)
{
	bt_power = 0;
}

int GetBTPowerState(void)
{
	return bt_power;
}

int CloseGprs(void)
{
	gprs_power = 0;
	return 1;
}

/* 005's network window (FrmGPRSSet) switches the modem on and reads its state; there is no mobile
 * network behind it, so it is never on line. */
int OpenGprs(void)
{
	gprs_power = 1;
	return 1;
}

int GetGPRSPowerState(void)
{
	return gprs_power;
}

int CheckOnLine(void)
{
	return 0;
}
