/*
 * Exposes bubble and dew temperature lookups by pressure, forwarding each to the injected
 * IFluidData shared with subclasses.
 */
namespace Tordalio.FluidData.RefrigerantPoint;

public class BaseFluidFunctions
{
    private readonly IFluidData _fluidData;

    public BaseFluidFunctions(IFluidData fluidData)
    {
        _fluidData = fluidData;
    }

    public double GetBubbleTemperature(double pressure)
    {
        return _fluidData.T_B_p(pressure);
    }

    public double GetDewTemperature(double pressure)
    {
        return _fluidData.T_D_p(pressure);
    }
}
