-- HTTP requests from Lua: NetWork.Request sends through NetWorkMananger and keeps the callbacks;
-- NetWorkMananger hands each answer back by api to OnHttpSuccees / OnHttpFail.
NetWork = {}

-- api -> list of {onSuccess, onFail}, answered in the order sent
local pending = {}

local escapes = { ['"'] = '\\"', ['\\'] = '\\\\', ['\n'] = '\\n', ['\r'] = '\\r', ['\t'] = '\\t' }

local function quote(s)
    local text = s:gsub('[%c"\\]', function(c)
        return escapes[c] or string.format("\\u%04x", c:byte())
    end)
    return '"' .. text .. '"'
end

-- JSON text of a string, number, boolean or a flat table of them (as an object).
local function encode(value)
    local t = type(value)
    if t == "string" then
        return quote(value)
    elseif t == "number" or t == "boolean" then
        return tostring(value)
    elseif t == "table" then
        local parts = {}
        for k, v in pairs(value) do
            parts[#parts + 1] = quote(tostring(k)) .. ":" .. encode(v)
        end
        return "{" .. table.concat(parts, ",") .. "}"
    end
    return "null"
end

-- params: a table (sent as JSON) or a JSON string, or nil.
-- onSuccess(text) gets the answer's body, onFail(code) the HTTP status code.
function NetWork.Request(api, method, params, onSuccess, onFail)
    local body = params
    if type(params) ~= "string" then
        body = encode(params or {})
    end
    local list = pending[api]
    if list == nil then
        list = {}
        pending[api] = list
    end
    list[#list + 1] = { onSuccess = onSuccess, onFail = onFail }
    NetWorkMananger.Instance:SendHttpRequest(api, method or "GET", body)
end

local function take(api)
    local list = pending[api]
    if list == nil or #list == 0 then
        return nil
    end
    return table.remove(list, 1)
end

function NetWork.OnHttpSuccees(api, text)
    local entry = take(api)
    if entry == nil then
        print("NetWork.OnHttpSuccees: no request waits for " .. tostring(api))
        return
    end
    if entry.onSuccess then
        entry.onSuccess(text)
    end
end

function NetWork.OnHttpFail(api, code)
    local entry = take(api)
    if entry == nil then
        print("NetWork.OnHttpFail: no request waits for " .. tostring(api) .. ", code " .. tostring(code))
        return
    end
    if entry.onFail then
        entry.onFail(code)
    end
end
