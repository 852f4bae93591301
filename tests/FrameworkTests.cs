/*
 * Checks framework helpers: the number text of AcNumMgr.ACNum, a pool asset that does not exist,
 * and LocalSave keeping its values in the folder named by PLAYERPREFS_DIR.
 */
using System;
using Xunit;

public class FrameworkTests
{
    [Theory]
    [InlineData(0, "0")]
    [InlineData(999.9, "999")]
    [InlineData(30000, "30,000")]
    [InlineData(999999, "999,999")]
    [InlineData(1234567, "1.23M")]
    [InlineData(45.6e9, "45.6B")]
    [InlineData(7e12, "7T")]
    [InlineData(1e15, "1aa")]
    [InlineData(2.5e18, "2.5ab")]
    [InlineData(1e90, "1az")]
    [InlineData(1e93, "1ba")]
    public void AcNumShowsIdleGameNumbers(double num, string text)
    {
        // Below a million the whole part gets commas and the fraction is cut, so 999.9 gives 999;
        // above it at most two decimals, 1234567 giving 1.23M, and past T two-letter units, 1e15
        // giving 1aa.
        Assert.Equal(text, AcNumMgr.ACNum(num));
    }

    [Fact]
    public void AcNumReaches10To100()
    {
        Assert.Equal("10bc", AcNumMgr.ACNum(Math.Pow(10, 100)));
    }

    [Fact]
    public void APoolAssetThatIsNotThereComesBackNull()
    {
        Assert.Null(SingletonMonoBehavior<ObjPool>.Instance.GetObj<UnityEngine.TextAsset>("Nowhere", "Missing"));
    }

    [Fact]
    public void LocalSaveKeepsValuesOverARestartOfTheSave()
    {
        InProcess.FreshSave();
        string dir = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");
        LocalSave.SetBool("flag", true);
        LocalSave.SetInt("lv", 7);
        LocalSave.SetString("gold", "123.5");

        // A second FreshSave points at an empty folder, so defaults come back; restoring the first
        // folder brings the saved values back.
        InProcess.FreshSave();
        Assert.False(LocalSave.GetBool("flag", false));
        Assert.Equal(3, LocalSave.GetInt("lv", 3));

        Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", dir);
        Assert.True(LocalSave.GetBool("flag", false));
        Assert.Equal(7, LocalSave.GetInt("lv", 3));
        Assert.Equal("123.5", LocalSave.GetString("gold", "0"));
    }
}
