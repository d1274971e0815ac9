// Stands in for the Supersonic ads SDK's SupersonicPlacement (a rewarded-video placement), which the game's
// SupersonicIAgent names. The stand-in has no ads to show, so no placement ever comes from it.
public class SupersonicPlacement
{
}
