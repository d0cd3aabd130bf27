/*
 * Creates and updates the accessory input DTO for a calculation, the update taking key–value
 * pairs; AccessoryResultDetails returns nothing and takes the DTO as an argument.
 */
using System.Collections.Generic;
using API.DTOs;
using Tordalio;

namespace API.IServices
{
    public interface IAccessoryService
    {
        System.Threading.Tasks.Task<AccessoryInputsDto> GenerateAccessoryInputsDto(CalculationBase calc);
        System.Threading.Tasks.Task<AccessoryInputsDto> UpdateAccessoryInput(CalculationBase calc, AccessoryInputsDto accessoryInputsDto, List<KeyValuePair<string, object>> keyValues);
        void AccessoryResultDetails(CalculationBase calc, string resultView, AccessoryInputsDto accessoryInputsDto);
    }
}
