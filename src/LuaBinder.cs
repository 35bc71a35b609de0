/*
 * Bind opens the global module first and closes it last, and every nested namespace is a
 * BeginModule/EndModule pair inside it. Each Register call lands in whichever module is open at
 * that moment, so moving a call across a Begin or End changes where Lua finds that type.
 */
using LuaInterface;

/// <summary>
/// Registers every wrap with the Lua state, each under the module its type's full name implies.
/// </summary>
public static class LuaBinder
{
    public static void Bind(LuaState L)
    {
        // Opening with null selects the global table. Its matching EndModule is the final call, so
        // every other pair must sit between them.
        L.BeginModule(null);
        ARRecordWrap.Register(L);
        BatchResourceRequestWrapWrap.Register(L);
        FullPageDragWrap.Register(L);
        GPSLocationManagerWrap.Register(L);
        GestureManagerWrap.Register(L);
        LoadingLayerWrap.Register(L);
        LocalFileManagerWrap.Register(L);
        MultiplyRemoteResourceDownloadTaskWrap.Register(L);
        NativeBridgeWrap.Register(L);
        NetWorkManangerWrap.Register(L);
        RecordTheScreenWrap.Register(L);
        RemoteResourceManagerWrap.Register(L);
        SelectorContentWrap.Register(L);
        ServerUserInfoWrap.Register(L);
        ShareUtilWrap.Register(L);
        SoundManagerWrap.Register(L);
        VuforiaManagerWrap.Register(L);
        VuforiaScreenCaptureWrap.Register(L);
        YLGifMakerWrap.Register(L);
        L.BeginModule("UnityEngine");
        UnityEngine_GameObjectWrap.Register(L);
        L.EndModule();
        // Three nested opens need the three EndModule calls below, closed in reverse order.
        // Dropping one would leave every later wrap inside Core.
        L.BeginModule("DG");
        L.BeginModule("Tweening");
        L.BeginModule("Core");
        DG_Tweening_Core_DOTweenAnimationTypeWrap.Register(L);
        L.EndModule();
        L.EndModule();
        L.EndModule();
        L.BeginModule("System");
        L.BeginModule("Collections");
        L.BeginModule("Generic");
        System_Collections_Generic_List_UITemplateFlagWrap.Register(L);
        L.EndModule();
        L.EndModule();
        L.EndModule();
        // Closes the global module opened at the start of Bind.
        L.EndModule();
    }
}
