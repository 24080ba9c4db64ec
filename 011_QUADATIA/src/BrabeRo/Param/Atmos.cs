/*
 * Three public doubles: T and AP have nonzero defaults, and PPM starts at 0.
 */
namespace BrabeRo.Param
{
    public class Atmos
    {
        public double T = 20.0, AP = 1013.25;
        public double PPM;
    }
}
