/*
 * Defines a comma as the domain's decimal separator constant.
 */
namespace Domain;

public static class Configuration
{
    public const string NumberDecimalSeparator = ",";
}
