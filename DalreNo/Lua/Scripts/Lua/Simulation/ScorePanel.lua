-- The score panel shown when a run stops: the scene's "ScorePanel" (kept active at alpha 0; child
-- labels "Score" and "Time"). PythonControl.Start calls Init; StopPy calls Show(score, time) with the
-- car's score, which the loaded map's rules (GroundInfo.GetFinalScore) turn into the final score.
ScorePanel = {}

local function Label(name)
    return ScorePanel.panel.transform:Find(name):GetComponent(typeof(CS.UILabel))
end

function ScorePanel:Init()
    self.panel = CS.UnityEngine.GameObject.Find("ScorePanel")
    self:Close()
end

function ScorePanel:Show(score, time)
    local ground = LoadGroundLua and LoadGroundLua.ground
    local info = ground and ground:GetComponentInChildren(typeof(CS.GroundInfo))
    if info ~= nil then
        score = info:GetFinalScore(time, score)
    end
    self.score = score
    self.time = time
    if self.panel == nil then
        return
    end
    Label("Score").text = string.format("%g", score)
    Label("Time").text = string.format("%.2f", time)
    self.panel:GetComponent(typeof(CS.UIPanel)).alpha = 1
end

function ScorePanel:Close()
    if self.panel ~= nil then
        self.panel:GetComponent(typeof(CS.UIPanel)).alpha = 0
    end
end

return ScorePanel
