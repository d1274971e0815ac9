using System;
using System.IO;
using System.Linq;
using Xunit;

// The host sends the game to the background and back, as a phone does, and the phone shows its notifications.
public class HostTests : GameTest
{
    [Fact]
    public void PauseAndResumeReachTheGameAndThePhoneShowsTheMuseumNotification()
    {
        TextReader input = Console.In;
        TextWriter output = Console.Out;
        StringWriter shown = new StringWriter();
        try
        {
            Console.SetIn(new StringReader(string.Join("\n", "call ContentWorlds.ShowLocation locationPond", "call PopupFishList.GoFish",
                "call GameplayLocation.ShowCheats", "call PopupInGameCheat.ShowFishCheatPopup", "call WidgetCheatFishListEntry.Catch",
                "call GameplayLocation.BackToMap", "pause", "resume", "quit")));
            Console.SetOut(shown);
            Program.Main();
        }
        finally
        {
            Console.SetIn(input);
            Console.SetOut(output);
        }
        // Shown at the pause and again at the quit.
        string[] lines = shown.ToString().Split('\n');
        Assert.Equal(2, lines.Count(l => l.StartsWith("notification ") && l.Trim().EndsWith(": Museum | Your museums are full of coins!")));
        Assert.DoesNotContain(lines, l => l.StartsWith("commands:"));
    }
}
