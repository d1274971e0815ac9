/*
 * After Boot(), the top menu screen must hold a ContentWorlds whose texts include Green Lakes and
 * whose selected world id is world0.
 */
using System.Linq;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void BootOpensTheWorldsScreenFromTheShippedTables()
    {
        Boot();

        ContentWorlds worlds = MenuManager.Instance.Top.GetComponentInChildren<ContentWorlds>();
        Assert.NotNull(worlds);
        Assert.Contains("Green Lakes", Texts(worlds));
        Assert.Equal("world0", worlds.SelectedWorldId);
    }
}
