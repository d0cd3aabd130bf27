/*
 * Saves a user's options, reads them back into a fresh UserData, and checks that a file holding a
 * GlobalOptions subclass written by BinaryFormatter is refused.
 */
using System.Runtime.Serialization.Formatters.Binary;
using Tordalio;

namespace TordalioBase.Tests;

/// <summary>
/// An options file holds the user's GlobalOptions.
/// </summary>
public class UserDataTests
{
    /// <summary>
    /// SerializableAttribute is not inherited, so the subclass needs its own mark to be written at
    /// all.
    /// </summary>
    [Serializable]
    private class OtherOptions : GlobalOptions { }

    [Fact]
    public void LoadOptions_ReadsSavedOptionsAndRefusesAFileHoldingAnotherType()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        var user = new UserData();
        user.Options.Lang = enLanguage.FR;
        Assert.True(user.SaveOptions(Path.Combine(dir, "saved.options")));
        using (var fs = File.Create(Path.Combine(dir, "other.options")))
            new BinaryFormatter().Serialize(fs, new OtherOptions());

        var loaded = new UserData();
        Assert.True(loaded.LoadOptions(Path.Combine(dir, "saved.options")));
        Assert.Equal(enLanguage.FR, loaded.Options.Lang);
        Assert.False(loaded.LoadOptions(Path.Combine(dir, "other.options")));
    }
}
