/*
 * String identifiers for accessory groups; each value repeats its constant name, so renaming a
 * constant leaves the string it carries unchanged.
 */
namespace DRATAREN.Utils
{
    public static class AccessoryGroups
    {
        public const string MotorGroup = "MotorGroup";

        public const string OilCoolantGroup = "OilCoolantGroup";

        public const string VaripackEFIGroup = "VaripackEFIGroup";

        public const string ReceiverGroup = "ReceiverGroup";

        public const string OilSeparatorGroup = "OilSeparatorGroup";

        public const string WaCoCondGroup = "WaCoCondGroup";

        public const string OptGroup = "OptGroup";
    }
}
