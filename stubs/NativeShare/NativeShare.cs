// Stand-in for the NativeShare plug-in: reports the file it would hand to the phone's share sheet.
using UnityEngine;

public class NativeShare
{
    public static void ShareFile(string filePath, string subject, string text, string title) =>
        Engine.Report("shared " + filePath);
}
