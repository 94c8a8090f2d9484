// Namespace the game's files import; it holds no types of its own.
namespace CwaTrax
{
}
