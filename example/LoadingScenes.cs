// The two loading screens as their scene files hold them: "Loading" (the first scene, with the kept ads manager) and "LoadingWalk".
using UnityEngine;
using UnityEngine.UI;

public static class LoadingScenes
{
    /// <summary>
    /// "Loading": a canvas with the loading text and the progress bar, the LoadingSceneManager that
    /// loads GameScene behind it, and the MobileAdsManager root that keeps itself across scenes.
    /// </summary>
    public static void BuildLoading()
    {
        var canvas = Make.Object("Canvas");
        var text = Make.With<Text>("LoadingText", canvas, t => t.text = "Loading...");
        var bar = Make.With<Image>("ProgressBar", canvas, i => i.fillAmount = 0);

        Make.With<LoadingSceneManager>("LoadingSceneManager", null, m =>
        {
            m.LoadingText = text;
            m.LoadingProgressBar = bar;
        });

        Make.With<MobileAdsManager>("MobileAdsManager", null);
    }

    /// <summary>"LoadingWalk": a canvas with the progress bar and the UILoadingScene that loads WalkScene behind it.</summary>
    public static void BuildLoadingWalk()
    {
        var canvas = Make.Object("Canvas");
        var bar = Make.With<Image>("ProgressBar", canvas, i => i.fillAmount = 0);

        Make.With<UILoadingScene>("UILoadingScene", null, u =>
        {
            u.LoadingProgressBar = bar;
            u._sceneToLoad = "WalkScene";
        });
    }
}
