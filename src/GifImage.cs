using UnityEngine;

/// <summary>
/// Shows a saved GIF. Nothing is drawn here (no renderer); it keeps the file it was given.
/// </summary>
public class GifImage : MonoBehaviour
{
    public string filePath;

    public void Play(string path)
    {
        filePath = path;
    }
}
