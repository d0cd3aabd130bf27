/*
 * Holds one nullable property value with an update flag. Marking it a boundary condition is
 * allowed only while the value is null, and it makes the first value set permanent.
 */
namespace Tordalio.FluidData.RefrigerantPoint;

internal class FluidProperty : IFluidProperty
{
    private double? _value;
    private bool _isUpdated;
    private bool _isBoundaryCondition;

    public double? Value
    {
        get => _value;
        set
        {
            if (_isBoundaryCondition && _value != null)
            {
                return;
            }

            _value = value;
            _isUpdated = true;
        }
    }
    public bool IsUpdated => _isUpdated;

    public bool IsBoundaryCondition
    {
        get => _isBoundaryCondition;
        set
        {
            if (_value == null)
            {
                _isBoundaryCondition = value;
            }
        }
    }

    public void Reset()
    {
        // Reset leaves a boundary condition's IsUpdated flag unchanged.
        if (_isBoundaryCondition)
        {
            return;
        }

        _isUpdated = false;
    }
}
