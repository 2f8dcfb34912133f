-- The learner's program as the program editor leaves it: Program.python is its Python text (empty
-- until something is programmed), Program.canves the editor's panel while one is open,
-- Program.projectXML the editor's project (its blocks) while one is open.
Program = Program or {}
Program.python = Program.python or ""

-- Hides the editor's panel and gives the program text.
function Program:HideAndGetPython()
    if self.canves ~= nil then
        self.canves.gameObject:SetActive(false)
    end
    return self.python
end

-- The program button: shows the editor's panel, or hides it when it is shown.
function Program:ShowClicked()
    if self.canves ~= nil then
        local go = self.canves.gameObject
        go:SetActive(not go.activeSelf)
    end
end

-- The editor's page runs in the embedded browser, a renderer that is not rebuilt here: a plain
-- stand-in with the one call the C# makes, which has no page to load again.
Program.browser = Program.browser or { Reload = function(self, ignoreCache) end }

-- Leaving for the home page: the learner's program is dropped.
function Program:DeleteTemp()
    self.python = ""
end

-- The editor takes the game's language.
function Program:SetLanguage()
    self.language = CS.UnityEngine.PlayerPrefs.GetString("defaultLanguage")
end

return Program
