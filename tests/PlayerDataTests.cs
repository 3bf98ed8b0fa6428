/*
 * Saves coins, a worn head and two costume pieces, then restarts on the same save folder and
 * checks that each value and flag came back.
 */
using Xunit;

public class PlayerDataTests
{
    [Fact]
    public void TheSaveSurvivesARestart()
    {
        using var first = new Session();
        PlayerData.NumberOfCoins = 340;
        PlayerData.Head = "Ninja";
        PlayerData.SetCostumePiece("Ninja", CostumePiece.HEAD, true, false);
        PlayerData.SetCostumePiece("Santa", CostumePiece.FEET, true, true);
        PlayerData.Save();

        // Passing the first folder makes this a restart; this session doesn't own the folder, so
        // only the first session's disposal deletes it.
        using var restart = new Session(first.Folder);
        Assert.False(PlayerData.FirstTime);
        Assert.Equal(340, PlayerData.NumberOfCoins);
        Assert.Equal("Ninja", PlayerData.Head);
        Assert.True(PlayerData.GetCostumePiece("Ninja", CostumePiece.HEAD));
        Assert.True(PlayerData.GetCostumePiece("Santa", CostumePiece.FEET));
        Assert.False(PlayerData.GetCostumePiece("Santa", CostumePiece.HEAD));
    }
}
