/*
 * Two button kinds with implicit values: InfoButton is 0 and PlayButton is 1.
 */
namespace Tordalio
{
    public enum UILogicButtonType
    {
        InfoButton,
        PlayButton
    };
}
