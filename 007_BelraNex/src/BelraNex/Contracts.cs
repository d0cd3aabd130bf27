// The platform API's CS and VELVORA routes take and return the BelraNex design records themselves
// (CS_Design_Input, VELVORA_Design_Output, ...; the engine wrappers name them BelraNex.*). These
// are the contract namespaces BriroLixApiService names for them.
namespace BelraNex.Contract.CS
{
}

namespace BelraNex.Contracts.VELVORA
{
}
