/*
 * Four labels whose leading digit orders them New, Action, AI, Debug when sorted.
 */
using System;

public class RPG
{
    public const string Action = "1RPG_Action";
    public const string AI = "2RPG_AI";
    public const string New = "0RPG_New";
    public const string Debug = "3RPG_Debug";
}
