-- What the build scene's Toolbar tells Lua about the robot file: savedJson is the robot as last
-- saved or opened, lastJson the robot as last opened.
RoboBuildToolbar = RoboBuildToolbar or {}
RoboBuildToolbar.savedJson = RoboBuildToolbar.savedJson or ""
RoboBuildToolbar.lastJson = RoboBuildToolbar.lastJson or ""

return RoboBuildToolbar
