-- Entry of the program's Lua, required by Director.Init as 'Scripts/Lua/Main'.
require 'Scripts/Lua/LoginPanel'
require 'Scripts/Lua/HomePages'
GameObject = CS.UnityEngine.GameObject
require 'Scripts/Lua/Program'
require 'Scripts/Lua/MessageBoxPanel'
require 'Scripts/Lua/GlobalScene'
require 'Scripts/Lua/RobotBuild/RoboBuildToolbar'
require 'Scripts/Lua/Simulation/LoadGroundLua'
require 'Scripts/Lua/FieldObjItem'

LoginPanel:Show()
