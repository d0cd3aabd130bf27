/*
 * Declares accessory handling for a calculation: building and updating an accessory inputs DTO
 * asynchronously from key-value pairs, and a synchronous call that takes a result view name.
 */
using DRATAREN.DTOs;
using Tordalio;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRATAREN.IServices
{
    public interface IAccessoryService
    {
        Task<AccessoryInputsDto> GenerateAccessoryInputsDto(CalculationBase calc);
        Task<AccessoryInputsDto> UpdateAccessoryInput(CalculationBase calc, AccessoryInputsDto accessoryInputsDto, List<KeyValuePair<string, object>> keyValues);
        void AccessoryResultDetails(CalculationBase calc, string resultView, AccessoryInputsDto accessoryInputsDto);
    }
}
