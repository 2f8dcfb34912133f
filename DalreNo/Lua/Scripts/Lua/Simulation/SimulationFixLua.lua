-- Called by RoboObj.SaveRobot before the built robot is stored. The brick models already carry the
-- parts the simulation uses (a motor's HingeJoint, the sensors' children) and the bundles hold no
-- other models for them, so no brick is swapped.
SimulationFixLua = {}

function SimulationFixLua:ReplaceBrick()
end

return SimulationFixLua
