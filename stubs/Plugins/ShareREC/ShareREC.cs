// Stand-in for the ShareREC screen recorder plugin (no screen is recorded here): a stop leaves a local video entry and a placeholder file.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace cn.sharerec
{
    /// <summary>
    /// The recorder component goes on the recorded camera's object; the static calls drive it. Local
    /// videos are the files &lt;id&gt;.mp4 under persistentDataPath/ShareREC, so they outlive the run as the
    /// phone's do. A stop after a start writes the next id's file, empty since nothing is recorded.
    /// </summary>
    public class ShareREC : MonoBehaviour
    {
        private static bool sRecording;

        public static void StartRecorder()
        {
            sRecording = true;
        }

        /// <summary>
        /// Ends a recording: the new video gets the id after the largest one there.
        /// </summary>
        public static void StopRecorder()
        {
            if (!sRecording)
            {
                return;
            }
            sRecording = false;
            long[] ids = ListLocalVideos();
            long id = ids.Length > 0 ? ids[ids.Length - 1] + 1 : 1;
            Directory.CreateDirectory(VideoFolder());
            File.WriteAllBytes(VideoPath(id), new byte[0]);
        }

        /// <summary>
        /// The local videos' ids, smallest (oldest) first.
        /// </summary>
        public static long[] ListLocalVideos()
        {
            List<long> ids = new List<long>();
            string folder = VideoFolder();
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder, "*.mp4"))
                {
                    long id;
                    if (long.TryParse(Path.GetFileNameWithoutExtension(file), out id))
                    {
                        ids.Add(id);
                    }
                }
            }
            ids.Sort();
            return ids.ToArray();
        }

        /// <summary>
        /// The video file of that id, or null when there is none.
        /// </summary>
        public static string GetLocalVideoPath(long videoId)
        {
            string path = VideoPath(videoId);
            return File.Exists(path) ? path : null;
        }

        private static string VideoFolder()
        {
            return Path.Combine(Application.persistentDataPath, "ShareREC");
        }

        private static string VideoPath(long id)
        {
            return Path.Combine(VideoFolder(), id + ".mp4");
        }
    }
}
