/// <summary>
/// The game's scenes, as Boot activates them and FlowSystem queues them.
/// </summary>
public enum ESceneList
{
    SCENE_LOGO,
    SCENE_FADE,
    SCENE_TUTO_INTRO,
    SCENE_IN_GAME,
    SCENE_TUTO1_CONCLUSION,
    SCENE_TUTO2_CONCLUSION,
    SCENE_TUTO3_CONCLUSION
}
