/*
 * Fetches technical data asynchronously from an input DTO.
 */
namespace Tordalio.Selection.Platform.Abstractions.Pipeline;
using Inputs;

public interface ITechDataService
{
    Task<TechDataOutputDto> GetTechData(TechDataInputDto techDataInput);
}
