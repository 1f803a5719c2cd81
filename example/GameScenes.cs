public static partial class Scenes
{
    static void MainMenu() { }
    static void Game() { }
    static void SensorTestScene() { }
}
