// Namespace the game's files import; it holds no types of its own.
namespace BrireNo.Core.Framework.Event
{
}
