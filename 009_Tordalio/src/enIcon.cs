namespace Tordalio
{
    /// <summary>
    /// Toolbar icon indices 0–7.
    /// </summary>
    public enum enIcon
    {
        projectOpenSave = 0,
        captab          = 1,
        parallel        = 2,
        eer             = 3,
        acc             = 4,
        calculate       = 5,
        lot             = 6,
        lotMulti        = 7
    };
}
