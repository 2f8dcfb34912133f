-- The learner's program as the program editor leaves it: Program.python is its Python text (empty
-- until something is programmed), Program.canves the editor's panel while one is open.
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

return Program
