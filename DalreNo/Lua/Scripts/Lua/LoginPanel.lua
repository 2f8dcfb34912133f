-- The login panel: the scene keeps the LoginPanel object active with alpha 0; Show makes it visible.
LoginPanel = {}

-- Makes the loaded scene's panel of that name visible (the scenes keep their panels active at alpha 0).
function ShowPanel(name)
    local go = CS.UnityEngine.GameObject.Find(name)
    if go == nil then
        CS.UnityEngine.Debug.LogError(name .. " not found")
        return
    end
    go:SetActive(true)
    local panel = go:GetComponent(typeof(CS.UIPanel))
    if panel ~= nil then
        panel.alpha = 1
    end
    CS.UnityEngine.Debug.Log(name .. " shown")
end

function LoginPanel:Show()
    ShowPanel("LoginPanel")
end

return LoginPanel
