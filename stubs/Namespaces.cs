// Stand-ins for namespaces that the game imports and uses nothing from: the play-games plugin
// and the engine's events.
namespace GooglePlayGames
{
}

namespace UnityEngine.Events
{
}
