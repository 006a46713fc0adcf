using System;

/// <summary>
/// One story of a dialogue: its text and up to six options, each with its text, command and precommand.
/// </summary>
[Serializable]
public class JSONQuestDataItem
{
    public int id;
    public string story;
    public string option1story;
    public string option1command;
    public string option1precommand;
    public string option2story;
    public string option2command;
    public string option2precommand;
    public string option3story;
    public string option3command;
    public string option3precommand;
    public string option4story;
    public string option4command;
    public string option4precommand;
    public string option5story;
    public string option5command;
    public string option5precommand;
    public string option6story;
    public string option6command;
    public string option6precommand;
}
