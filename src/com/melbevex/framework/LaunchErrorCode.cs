/*
 * Launch failure codes: zero for none, low values for setup, 100 to 108 for update failures.
 */
using UnityEngine;
namespace com.melbevex.framework
{
    public enum LaunchErrorCode
    {
        NONE = 0,
        ENV_ERROR = 1,
        UPCAK_ERROR = 2,
        /// <summary>
        /// Update codes begin at 100, apart from the setup range.
        /// </summary>
        UPDATE_NETWORK_UNAVAILABLE = 100,
        UPDATE_GET_VERSION_INFO_ERROR = 101,
        UPDATE_GET_ASSET_VERSION_ERROR = 102,
        UPDATE_ASSET_CONFIG_ERROR = 103,
        UPDATE_ASSET_FILE_REPEAT = 104,
        UPDATE_ASSET_DOWNLOAD_ERROR = 105,
        UPDATE_ASSET_WRITE_ERROR = 106,
        UPDATE_ASSET_MD5_ERROR = 107,
        UPDATE_ASSET_COPY_ERROR = 108,
    }
}
