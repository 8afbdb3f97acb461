-- Run by LuaMainEntry through SLua: fetches a UI prefab by name through MyLuaAPI and prints
-- the name of the object it got (print goes to Debug.Log).
local panel = MyLuaAPI.GetUIPrefabByName("PaoPaoHelpPopPanel")
print(panel.name)
