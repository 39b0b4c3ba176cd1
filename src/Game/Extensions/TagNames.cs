/*
 * Tag strings as compile-time constants, usable in attributes and switch cases.
 */
namespace Game.Extensions
{
    public class TagNames
    {
        public const string GameContent = "GameContent";
        public const string CanvasRoot = "CanvasRoot";
    }
}
