-- Told by TrackableEventHandlerForLy when an image target is found or lost.
YLVuforiaManager = {}

function YLVuforiaManager.OnTrackable(name)
    print("YLVuforiaManager.OnTrackable(" .. tostring(name) .. ")")
end

function YLVuforiaManager.OnLostTrackable(name)
    print("YLVuforiaManager.OnLostTrackable(" .. tostring(name) .. ")")
end
