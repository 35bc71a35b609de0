// Stand-in for the Vuforia SDK's VuforiaUnity and VuforiaRuntimeUtilities (no tracking engine): keeps the hints.
using System.Collections.Generic;

namespace Vuforia
{
    public static class VuforiaUnity
    {
        public enum StorageType
        {
            STORAGE_APP,
            STORAGE_APPRESOURCE,
            STORAGE_ABSOLUTE
        }

        public enum VuforiaHint
        {
            HINT_MAX_SIMULTANEOUS_IMAGE_TARGETS = 0,
            HINT_MAX_SIMULTANEOUS_OBJECT_TARGETS = 1,
            HINT_DELAYED_LOADING_OBJECT_DATASETS = 2
        }

        private static readonly Dictionary<VuforiaHint, int> sHints = new Dictionary<VuforiaHint, int>();

        /// <summary>
        /// Keeps the value; nothing here limits tracking by it.
        /// </summary>
        public static bool SetHint(VuforiaHint hint, int value)
        {
            sHints[hint] = value;
            return true;
        }

        /// <summary>
        /// Host read-back: the last value set for the hint, or null when none was set.
        /// </summary>
        public static int? GetHintValue(VuforiaHint hint)
        {
            int value;
            if (sHints.TryGetValue(hint, out value))
            {
                return value;
            }
            return null;
        }
    }

    public static class VuforiaRuntimeUtilities
    {
        /// <summary>
        /// Vuforia is part of this app, as it is enabled in the player settings of the real build.
        /// </summary>
        public static bool IsVuforiaEnabled()
        {
            return true;
        }
    }
}
