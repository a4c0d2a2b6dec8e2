// The mini-game picker scene "Games" as its scene file holds it: the NGUI root with UIGames, its game list and panels.
using UnityEngine;

public static class GamesScene
{
    /// <summary>
    /// UIRoot carries UIGames; its buttons' On Click call it: the game buttons SelectGames with the
    /// game's scene name (the button is named after it), Exit ExitGames, and in the no-energy panel
    /// Video WatchTv, CostCoin BuyEnergy and Close CloseEnergy.
    /// </summary>
    public static void Build()
    {
        var root = Make.Object("UIRoot");

        var top = Make.Object("TopBanner", root);
        Make.Label("Title", top, "Games");
        Make.Button("Exit", top);

        // The game list: the short view, and the full one the scene keeps hidden.
        var list = Make.Object("ScrowllView", root);
        Make.Button("MusicGame", list);
        var full = Make.Object("ScrowllViewFull", root, false);
        Make.Button("MusicGame", full);

        var loading = Make.Object("LoadingPanel", root, false);
        Make.Label("Label", loading, "Loading...");
        var loadAni = Make.Object("LoadAniPanel", root, false);
        Make.Sprite("Loading", loadAni, "loading");

        var noEnergy = Make.Object("NoEnergyPanel", root, false);
        var content = Make.Label("Content", noEnergy);
        var video = Make.Button("Video", noEnergy);
        var cost = Make.Button("CostCoin", noEnergy);
        Make.Label("Price", cost, "100");
        Make.Button("Close", noEnergy);

        Make.Add<UIGames>(root, g =>
        {
            g.ScrowllView = list;
            g.ScrowllViewFull = full;
            g.TopBanner = top;
            g.LoadingPanel = loading;
            g.LoadAniPanel = loadAni;
            g.NoEnergyPanel = noEnergy;
            g.Content = content;
            g.Video = video;
            g.CostCoin = cost;
        });
    }
}
