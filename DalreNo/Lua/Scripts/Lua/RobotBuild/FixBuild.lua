-- The build scene's checks (Scene and Toolbar require it): CheckOverlap tells Scene whether a
-- selected brick takes space of another brick; ShowMessageBoxBuild tells the learner to place the
-- brick being held first.

-- Bricks that only touch (a pin in its hole, faces together) do not overlap: an overlap must go
-- deeper than a tenth of a unit on every axis.
local function Extent(brick)
    local vertexs = brick.boundingBox:GetRealtimeVertexs()
    local min = { math.huge, math.huge, math.huge }
    local max = { -math.huge, -math.huge, -math.huge }
    for i = 0, vertexs.Length - 1 do
        local v = vertexs[i]
        local xyz = { v.x, v.y, v.z }
        for k = 1, 3 do
            min[k] = math.min(min[k], xyz[k])
            max[k] = math.max(max[k], xyz[k])
        end
    end
    return min, max
end

local function Overlap(a, b)
    local amin, amax = Extent(a)
    local bmin, bmax = Extent(b)
    local tolerance = CS.Scene.unit / 10
    for k = 1, 3 do
        if math.min(amax[k], bmax[k]) - math.max(amin[k], bmin[k]) <= tolerance then
            return false
        end
    end
    return true
end

function CheckOverlap()
    local scene = CS.UnityEngine.Object.FindObjectOfType(typeof(CS.Scene))
    if scene == nil then
        return
    end
    local selected = scene.selected
    local all = scene.AllBricks
    for i = 0, selected.Count - 1 do
        local brick = selected:get_Item(i)
        for j = 0, all.Count - 1 do
            local other = all:get_Item(j)
            if not selected:Contains(other) and Overlap(brick, other) then
                scene.overlapCount = true
                return
            end
        end
    end
end

function ShowMessageBoxBuild()
    local box = CS.UnityEngine.Object.FindObjectOfType(typeof(CS.MessageBox))
    if box == nil then
        return
    end
    box.title = T('Message')
    box.message = T('Place the brick first')
    box:Open()
end
