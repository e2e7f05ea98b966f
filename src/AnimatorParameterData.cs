/*
 * Groups the string names of Animator parameters with an enum that chooses between playing an
 * animation directly and crossfading into it. There is one integer parameter, and the rest are
 * triggers. Because these are plain string constants, a misspelled or renamed parameter is only
 * noticed at run time, not by the compiler.
 */
using UnityEngine;

public enum ANI_PLAY_MODE
{
    PLAY = 0,
    /// <summary>
    /// CROSSFADE gets the implicit value 1.
    /// </summary>
    CROSSFADE
}

public static class AnimatorParameterData
{
    //int
    public const string PARAM_INT_MOTION_NUMBER = "Motion_Number";

    //trigger
    public const string PARAM_TRIGGER_DRIBBLE = "dribble";
    public const string PARAM_TRIGGER_SHOOT = "shoot";
    public const string PARAM_TRIGGER_MOVE = "move";
    public const string PARAM_TRIGGER_PASS = "pass";
    public const string PARAM_TRIGGER_RECEIVE = "receive";
    public const string PARAM_TRIGGER_IDLE = "idle";
    public const string PARAM_TRIGGER_RUN = "run";
    public const string PARAM_TRIGGER_WALK = "walk";
    public const string PARAM_TRIGGER_DEFENSE = "defense";

    public const string PARAM_TRIGGER_RESET = "reset";
    public const string PARAM_TRIGGER_GOAL = "goal";
    public const string PARAM_TRIGGER_POSE = "pose";
    public const string PARAM_TRIGGER_REBOUND = "rebound";
    public const string PARAM_TRIGGER_BLOCK = "block";
    public const string PARAM_TRIGGER_STEAL = "steal";
}
