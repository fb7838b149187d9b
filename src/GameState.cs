/// <summary>
/// The states GameManager.Update runs the match through.
/// </summary>
public enum GameState
{
    STATE_LOAD_SCENE,
    STATE_MAIN_MENU,
    STATE_OPTION,
    STATE_ROUND_INIT,
    STATE_COUNT_DOWN,
    STATE_INTRO,
    STATE_ROUND_TRANSITION,
    STATE_PLAY,
    STATE_CORRECT_POS,
    STATE_CORRECT_POS_DONE,
    STATE_KNOCK_OUT,
    STATE_ROUND_FINISH,
    STATE_GAME_OVER
}

public enum MODE
{
    MODE_1P,
    MODE_2P,
    MODE_MULTI_BOT_1P,
    MODE_MULTI_BOT_2P
}
