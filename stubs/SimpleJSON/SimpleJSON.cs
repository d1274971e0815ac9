// Stands in for the SimpleJSON library, of which the game only names the namespace (`using SimpleJSON;`).
namespace SimpleJSON
{
    // A namespace without a type is not visible from another assembly, so it holds this one placeholder.
    internal static class Placeholder
    {
    }
}
