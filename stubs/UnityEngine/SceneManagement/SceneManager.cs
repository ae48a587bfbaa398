// Stand-in for Unity's SceneManager: loads a scene the host registered in Engine.Scenes (applied at
// the end of the current frame).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Load(sceneBuildIndex);
        }
    }
}
