// Stand-ins for the Stores and DG.Tweening plug-ins, which only a using line in the game names.
namespace Stores
{
    internal static class Placeholder
    {
    }
}

namespace DG.Tweening
{
    internal static class Placeholder
    {
    }
}
