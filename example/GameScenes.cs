// Plays the Unity editor's part for the game scenes (see SceneBuilder).
namespace Example
{
    public static partial class SceneBuilder
    {
        private static void GameScene()
        {
        }
    }
}
