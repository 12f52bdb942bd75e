// Stand-in for the StuckPixel Android share plugin, a device service: a share writes the picture to
// share.png in the app's data folder and shows subject and text. There is no renderer, so the screen
// is a blank placeholder picture. Asking for the permission grants it, and the app is paused and resumed.
using System.IO;
using UnityEngine;

namespace StuckPixel
{
    public static class SPAndroidShare
    {
        static bool permitted;

        public static int GetSDKLevel() => 23;
        public static bool CheckPermissions() => permitted;

        public static void AskPermission()
        {
            permitted = true;
            Engine.Pause(true);
            Engine.Pause(false);
        }

        public static void ShareScreenBytes(string subject, string text, bool chooser, bool useTextAsSubject) =>
            ShareByteArray(ScreenshotManager._bytes, subject, text, chooser, useTextAsSubject);

        public static void ShareByteArray(byte[] bytes, string subject, string text, bool chooser, bool useTextAsSubject)
        {
            var path = Path.Combine(Application.persistentDataPath, "share.png");
            File.WriteAllBytes(path, bytes);
            Engine.log.Add("share " + subject + " " + text + " " + path);
        }
    }

    public static class ScreenshotManager
    {
        // a blank 1x1 PNG
        public static byte[] _bytes = System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGP4//8/AwAI/AL+XJ/PbwAAAABJRU5ErkJggg==");
    }
}
