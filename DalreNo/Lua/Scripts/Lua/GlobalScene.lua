-- Scene changes from Lua: Director:LoadScene(name, onLoaded) through the C# Director (onLoaded
-- runs once the scene is loaded), SceneManager as Unity's, and GlobalScene:GoHomePage (also
-- known as GlobalSceneLua) back to the home page.
Director = Director or {}

function Director:LoadScene(name, onLoaded)
    -- NLua keeps the conversions of a method's first call: a nil given there would refuse a
    -- function later, so no callback means no argument.
    if onLoaded == nil then
        CS.DalreNo.Director.instance:LoadScene(name)
    else
        CS.DalreNo.Director.instance:LoadScene(name, onLoaded)
    end
end

SceneManager = CS.UnityEngine.SceneManagement.SceneManager

GlobalScene = GlobalScene or {}

function GlobalScene:GoHomePage()
    Director:LoadScene('homepage')
end

GlobalSceneLua = GlobalScene

return GlobalScene
