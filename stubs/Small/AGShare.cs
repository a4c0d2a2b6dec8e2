// Stand-in for Android Goodies' AGShare: sharing text prints it and keeps the last text shared.
using UnityEngine;

namespace DeadMosquito.AndroidGoodies
{
    public static class AGShare
    {
        public static string LastText { get; private set; }

        static AGShare()
        {
            Engine.ResetHooks.Add(() => LastText = null);
        }

        public static void ShareText(string subject, string text, bool withChooser, string chooserTitle)
        {
            LastText = text;
            Debug.Log("AGShare: " + (withChooser ? chooserTitle + " " : "") + subject + ": " + text);
        }
    }
}
