-- Functions C# calls by name: the phone's events (NativeListener) and the waiting layer (NetWorkMananger).
LuaBridge = {}

local function argsText(...)
    local parts = {}
    for i = 1, select("#", ...) do
        parts[i] = tostring((select(i, ...)))
    end
    return table.concat(parts, ", ")
end

function LuaBridge.OnShareSuccees(...)
    print("LuaBridge.OnShareSuccees(" .. argsText(...) .. ")")
end

function LuaBridge.StartRecordVideo(...)
    print("LuaBridge.StartRecordVideo(" .. argsText(...) .. ")")
end

function LuaBridge.StopRecordVideo(...)
    print("LuaBridge.StopRecordVideo(" .. argsText(...) .. ")")
end

function LuaBridge.TakePictures(...)
    print("LuaBridge.TakePictures(" .. argsText(...) .. ")")
end

function LuaBridge.BackToKumamonInfo(...)
    print("LuaBridge.BackToKumamonInfo(" .. argsText(...) .. ")")
end

function LuaBridge.ShowWaitingLayer(...)
    print("LuaBridge.ShowWaitingLayer(" .. argsText(...) .. ")")
end

function LuaBridge.HideWaitingLayer(...)
    print("LuaBridge.HideWaitingLayer(" .. argsText(...) .. ")")
end
