// A namespace that a using line names; the game declares nothing in it here.
namespace BalanceData
{
}
