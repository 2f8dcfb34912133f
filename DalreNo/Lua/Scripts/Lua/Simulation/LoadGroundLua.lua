-- The map of the simulation scene: LoadGroundLua.ground is the ground object of the loaded map
-- (nil until a map is loaded); CarHJ and MoveCarUseMouse read it.
LoadGroundLua = LoadGroundLua or {}

-- Run by the simulation scene's LoadMap on waking. The screen that chose the map sets mapFile (the
-- downloaded map bundle) and mapPassword (its password from the map's info); the scene's PreLoadMap
-- loads the map's dependency bundles and instantiates the map; the DataControl then takes its signs
-- and the car, and shows its buttons.
function LoadGroundLua:InitData()
    local bytes = CS.System.IO.File.ReadAllBytes(self.mapFile)
    local ab = CS.UnityEngine.AssetBundle.LoadFromMemory(CS.EncryptAndDecode.GetDecryptionBytes(bytes, self.mapPassword))
    local preLoad = CS.UnityEngine.Object.FindObjectOfType(typeof(CS.PreLoadMap))
    self.ground = preLoad:LoadMap(ab, self.mapPassword)
    ab:Unload(false)
    self.loadMap = true
    local dataControl = CS.UnityEngine.Object.FindObjectOfType(typeof(CS.DataControl))
    dataControl:Init()
    dataControl:ShowBtn()
end

return LoadGroundLua
