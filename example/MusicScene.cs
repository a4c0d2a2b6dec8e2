// The music mini-game scene "MusicGame" as its scene file holds it: MainMenu and GuitarGameplay with their playlist and panels.
using UnityEngine;
using UnityEngine.UI;

public static class MusicScene
{
    /// <summary>
    /// MainMenu carries MainMenu, GuitarGameplay (a playlist of three short songs) and the
    /// AudioSource they play on. The canvas holds the play panel (its Play button calls
    /// PlayStartGame) and the finish panel (Restart: RestartGame, Exit: ExitLittleGame).
    /// </summary>
    public static void Build()
    {
        var canvas = Make.Object("Canvas");
        var play = Make.Object("PlayPanel", canvas);
        Make.With<Image>("PlayButton", play);
        var finished = Make.Object("FinishedPanel", canvas, false);
        Make.With<Text>("Label", finished, t => t.text = "Finished!");
        Make.With<Image>("RestartButton", finished);
        Make.With<Image>("ExitButton", finished);

        var menu = Make.Object("MainMenu");
        Make.Add<AudioSource>(menu);
        Make.Add<GuitarGameplay>(menu, g => g.Playlist = new[] { Song("Song1", 2), Song("Song2", 3), Song("Song3", 2) });
        Make.Add<MainMenu>(menu, m =>
        {
            m.play_panel = play;
            m.finished_panel = finished;
        });
    }

    static SongData Song(string name, float seconds)
    {
        var song = ScriptableObject.CreateInstance<SongData>();
        song.name = name;
        song.BackgroundTrack = Make.Clip(name, seconds);
        return song;
    }
}
