/*
 * Supplies the Swagger example body for JSON Patch: one replace operation on PropertyName with a
 * null value.
 */
using Json.Patch;
using Json.Pointer;
using Swashbuckle.AspNetCore.Filters;

namespace DRATAREN.Filters;

public class JsonPatchSchemaFilter : IExamplesProvider<JsonPatch>
{
	public JsonPatch GetExamples()
	{
		return new JsonPatch(PatchOperation.Replace(JsonPointer.Create("PropertyName"), null));
	}

}
