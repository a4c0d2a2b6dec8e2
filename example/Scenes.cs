// The scenes the scripts load, each built in code as the scene file would hold it.
public static class Scenes
{
    public static bool Build(string name)
    {
        switch (name)
        {
            case "Loading": LoadingScenes.BuildLoading(); return true;
            case "LoadingWalk": LoadingScenes.BuildLoadingWalk(); return true;
            case "GameScene": GameScene.Build(); return true;
            case "Games": GamesScene.Build(); return true;
            case "MusicGame": MusicScene.Build(); return true;
            case "WalkScene": WalkScene.Build(); return true;
            default: return false;
        }
    }
}
