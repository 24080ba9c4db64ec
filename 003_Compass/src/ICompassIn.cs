/*
 * Device operations implemented by CShc9003; readings are raw integers that callers scale.
 */
namespace Compass
{
    public interface ICompassIn
    {
        int GetCompassDirection();
        bool StartCompassAdj();
        int GetHeight();
        int GetTemperature();
        int GetAirPressure();
    }
}
