-- The login panel: the scene keeps the LoginPanel object active with alpha 0; Show makes it visible.
LoginPanel = {}

function LoginPanel:Show()
    local go = CS.UnityEngine.GameObject.Find("LoginPanel")
    if go == nil then
        CS.UnityEngine.Debug.LogError("LoginPanel not found")
        return
    end
    go:SetActive(true)
    local panel = go:GetComponent(typeof(CS.UIPanel))
    if panel ~= nil then
        panel.alpha = 1
    end
    CS.UnityEngine.Debug.Log("LoginPanel shown")
end

return LoginPanel
