-- The screens of the scenes the learner comes from and goes back to (DataControl.LoadScene): the
-- home page ("homepage": HomePanel), the practice page ("Practice": PracticePanel) and the main
-- page ("Mainpage": MainPanel). Each scene keeps its panel object, named as its table, active with
-- alpha 0, as the login scene does; Show makes it visible (ShowPanel, beside LoginPanel).

HomePanel = HomePanel or {}
PracticePanel = PracticePanel or {}
MainPanel = MainPanel or {}

function HomePanel:Show()
    ShowPanel("HomePanel")
end

function PracticePanel:Show()
    ShowPanel("PracticePanel")
end

function MainPanel:Show()
    ShowPanel("MainPanel")
end

-- Asks the game server for the logged-in learner's events and keeps the list it answers
-- (HomePanel.events: the answer's data).
function HomePanel:GetEvents()
    local user = CS.DalreNo.Public.instance.userInfo
    local body = "uid=" .. user.id .. "&token=" .. user.token
    CS.DalreNo.HttpRequest.instance:Post(CS.DalreNo.Public.instance.getEventListInfo, body, function(result)
        -- The overload that names the type: each one-argument form has a generic twin.
        self.events = CS.LitJson.JsonMapper.ToObject(result, typeof(CS.LitJson.JsonData))["data"]
    end)
end

return HomePanel
