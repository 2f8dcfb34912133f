-- The score panel shown when a run stops: the scene's "ScorePanel" (kept active at alpha 0; child
-- labels "Score" and "Time"). PythonControl.Start calls Init; StopPy calls Show(score, time).
ScorePanel = {}

local function Label(name)
    return ScorePanel.panel.transform:Find(name):GetComponent(typeof(CS.UILabel))
end

function ScorePanel:Init()
    self.panel = CS.UnityEngine.GameObject.Find("ScorePanel")
    self:Close()
end

function ScorePanel:Show(score, time)
    self.score = score
    self.time = time
    if self.panel == nil then
        return
    end
    Label("Score").text = tostring(score)
    Label("Time").text = string.format("%.2f", time)
    self.panel:GetComponent(typeof(CS.UIPanel)).alpha = 1
end

function ScorePanel:Close()
    if self.panel ~= nil then
        self.panel:GetComponent(typeof(CS.UIPanel)).alpha = 0
    end
end

return ScorePanel
