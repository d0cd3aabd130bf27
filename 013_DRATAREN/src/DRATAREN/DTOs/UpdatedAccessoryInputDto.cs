/*
 * Pairs an AccessoryInputDto with a string-keyed dictionary of values; both are public fields, not
 * properties.
 */
namespace DRATAREN.DTOs
{
    public class UpdatedAccessoryInputDto
    {
        public Dictionary<string, object> fetchBodyType;

        public AccessoryInputDto accessoryInputDto;
    }
}
