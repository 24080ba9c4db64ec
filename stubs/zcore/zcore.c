/* Stand-in for ZCore.dll, the handheld's hardware library (010 ZCore, shared/PLAN.md): the entry
 * points the program calls outside its own Windows CE checks. The Bluetooth and GPRS modems are
 * power switches kept here; the handheld model check is not offered (on other platforms ZCore
 * reports the model as unknown without calling it). Built by the build as libzcore.so and mapped
 * to ZCore.dll in QSurvey.dll.config. */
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

void CloseGprs(void)
{
	gprs_power = 0;
}
