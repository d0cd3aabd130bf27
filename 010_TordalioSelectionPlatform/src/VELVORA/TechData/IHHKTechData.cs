/*
 * Asynchronously maps a tech data input DTO to its tech data output DTO.
 */
using System.Threading.Tasks;

namespace Tordalio.Selection.Platform.VELVORA.TechData
{
    public interface IHHKTechData
    {
        Task<VELVORATechDataOutputDto> GetVELVORATechData(VELVORATechDataInputDto velvoraTechDataInput);
    }
}
