/*
 * Scene name constants, so scene loading uses one spelling for each scene.
 */
namespace Game.Extensions
{
    public static class SceneNames
    {
        public const string Init = "Init";
        public const string MainMenu = "MainMenu";
        public const string Gameplay = "Gameplay";
    }
}
