// The client names this namespace in using lines; nothing of it is used.
namespace Dranera.PocketTroopers.Communication.Players.Status
{
}
