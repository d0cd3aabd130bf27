/*
 * Supplies the Swagger example body for JsonPatch: one replace operation on the single-segment
 * pointer PropertyName with a null value.
 */
using Json.Patch;
using Json.Pointer;
using Swashbuckle.AspNetCore.Filters;

namespace API.Utils
{
    public class JsonPatchSchemaFilter : IExamplesProvider<JsonPatch>
    {
        public JsonPatch GetExamples()
        {
            return new JsonPatch(PatchOperation.Replace(JsonPointer.Create("PropertyName"), null));
        }
    }
}
