// Stand-in for the native share-sheet plugin: nothing is shared; it logs what it was asked to share.
using System.IO;
using UnityEngine;

public class MediaShareManager : MonoBehaviour
{
    public void ShareJPG(string text, string imagePath, string url, string subject)
    {
        string image = File.Exists(imagePath) ? imagePath + " (" + new FileInfo(imagePath).Length + " bytes)" : "missing (" + imagePath + ")";
        Debug.Log("[Share] text \"" + text + "\", image " + image + ", url \"" + url + "\", subject \"" + subject + "\"");
    }
}
