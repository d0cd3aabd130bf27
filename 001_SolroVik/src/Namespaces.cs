// Namespaces that files of this library name in their using lines. Nothing of theirs is called, so
// they hold no types.
namespace CGeo { }
namespace CUnits { }
namespace CNetConvert { }
namespace CTimer { }
namespace CoolPropFluid { }
namespace PhysPropD { }
namespace SolroVik.CLEnvironment { }
