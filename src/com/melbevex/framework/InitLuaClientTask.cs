/*
 * Reads the Lua code bundle from the runtime package into memory and registers it as the "lua"
 * search bundle, with the Lua file loader in bundle mode. It then adds NativeListener and
 * LuaClient to the main tick object and ends the task synchronously.
 */
using UnityEngine;
using LuaInterface;

namespace com.melbevex.framework
{
    public class InitLuaClientTask : BaseLaunchTask
    {

        public InitLuaClientTask()
        {
        }

        public override void StartTask()
        {
            base.StartTask();
            LuaFileUtils.Instance.beZip = true;//开启AssetBundle模式
            byte[] buffer = FileUtil.ReadFileWithByte(AppPlatform.GetRuntimePackagePath()+"Code/lua.unity3d");
            AssetBundle assetBundle = AssetBundle.LoadFromMemory(buffer);
            LuaFileUtils.Instance.AddSearchBundle("lua", assetBundle);

            Global.MainTick.gameObject.AddComponent<NativeListener>();
            Global.MainTick.gameObject.AddComponent<LuaClient>();
            TaskEnd();
        }
    }
}
