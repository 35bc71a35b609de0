-- Entry of the app's Lua side: LuaClient runs this file, then calls Main().
require "LuaBridge"
require "NetWork"
require "YLVuforiaManager"

function Main()
    print("Lua Main() started")
end
