// Named by using lines of the game's files; it holds no types of its own.
namespace Dranera.PocketTroopers.Networking.Data
{
}
