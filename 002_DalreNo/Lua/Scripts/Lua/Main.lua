-- Entry of the program's Lua, required by Director.Init as 'Scripts/Lua/Main'.
require 'Scripts/Lua/LoginPanel'

LoginPanel:Show()
