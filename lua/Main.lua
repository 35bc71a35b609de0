-- Entry of the app's Lua side: LuaClient runs this file, then calls Main().
require "LuaBridge"
require "NetWork"
require "YLVuforiaManager"

function Main()
    print("Lua Main() started")
    -- Keep the session: the session keeper's heartbeat, a first check of the stored token, and a
    -- first heartbeat through NetWork.
    NetWorkMananger.Instance:InitEnv(function()
        NetWorkMananger.Instance:VerifySession(function(ok)
            print("VerifySession: " .. tostring(ok) .. ", user: " .. tostring(ServerUserInfo.Instance:GetVal("nickname")))
        end, false)
    end)
    NetWork.Request("sys/heartbeat.html", "GET", nil, function(answer)
        print("heartbeat: " .. answer)
    end, function(code)
        print("heartbeat failed: " .. tostring(code))
    end)
end
