using System.IO;

public static class FileUtil
{
    /// <summary>
    /// Creates the folder and its parents when missing.
    /// </summary>
    public static void CreateFolder(string path)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    /// <summary>
    /// The file's bytes, or null when it does not exist.
    /// </summary>
    public static byte[] ReadFileWithByte(string path)
    {
        if (!File.Exists(path))
        {
            return null;
        }
        return File.ReadAllBytes(path);
    }
}
