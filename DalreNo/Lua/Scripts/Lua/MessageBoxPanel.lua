-- The message box of the Lua screens: MessageBoxPanel:Show(parent, title, text) shows the scene's
-- "MessageBoxPanel" (kept active at alpha 0; child labels "Title" and "Message", button "OK") with
-- the title and text. T(key) is the key's text in the current language.
function T(key)
    return CS.LocalizationManager.instance:GetString(key)
end

MessageBoxPanel = {}

local function Label(panel, name)
    return panel.transform:Find(name):GetComponent(typeof(CS.UILabel))
end

function MessageBoxPanel:Show(parent, title, text)
    local go = CS.UnityEngine.GameObject.Find("MessageBoxPanel")
    if go == nil then
        CS.UnityEngine.Debug.LogError("MessageBoxPanel not found: " .. tostring(text))
        return
    end
    if parent ~= nil then
        go.transform:SetParent(parent.transform, false)
    end
    self.panel = go
    Label(go, "Title").text = title
    Label(go, "Message").text = text
    local ok = go.transform:Find("OK")
    if ok ~= nil then
        CS.UIEventListener.Get(ok.gameObject).onClick = function(o) MessageBoxPanel:Close() end
    end
    go:GetComponent(typeof(CS.UIPanel)).alpha = 1
end

function MessageBoxPanel:Close()
    if self.panel ~= nil then
        self.panel:GetComponent(typeof(CS.UIPanel)).alpha = 0
    end
end

return MessageBoxPanel
