-- The items of map building (FieldObjItem components: the library's entries and the objects placed on
-- the map) share this table: each item's Start calls start, and BindOnClick for an Obj item; the
-- item's clicks come back through its OnClicked to OnClick; init is called by whoever fills an item.
FieldObjItem = FieldObjItem or {}

function FieldObjItem:start()
    self.items = self.items or {}
end

-- Remembers the item under its model's name.
function FieldObjItem:init(item)
    self.items[item.fbxName] = item
end

-- A click on the item's object goes to the item, which hands it back to OnClick.
function FieldObjItem:BindOnClick(item)
    CS.UIEventListener.Get(item.gameObject).onClick = function(go)
        item:OnClicked()
    end
end

-- The clicked item is the one chosen.
function FieldObjItem:OnClick(item)
    self.selected = item
end

return FieldObjItem
