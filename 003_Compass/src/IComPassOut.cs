/*
 * Adjust-mode switch exposed by CCompass; each call returns the device's success flag.
 */
namespace Compass
{
    interface IComPassOut
    {

        bool StartCompassAdjMode();
        bool StopCompassAdjMode();

    }
}
