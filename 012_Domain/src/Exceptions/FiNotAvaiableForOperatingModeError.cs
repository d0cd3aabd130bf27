/*
 * Defines an inverter error that always passes code -203 and an empty message to its base.
 */
namespace Domain.Exceptions
{
    public sealed class FiNotAvaiableForOperatingModeError : FrequencyInverterError
    {
        public FiNotAvaiableForOperatingModeError() : base(-203, "")
        {
        }
    }
}
