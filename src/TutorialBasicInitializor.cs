using System;

/// <summary>
/// Fills the tutorial list of the basic course.
/// </summary>
public class TutorialBasicInitializor : ITutorialInitializor
{
    public void Initialize() { throw new NotImplementedException(); }

    public void OnQuit() { throw new NotImplementedException(); }
}
