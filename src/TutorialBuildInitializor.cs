using System;

/// <summary>
/// Fills the tutorial list of the build course.
/// </summary>
public class TutorialBuildInitializor : ITutorialInitializor
{
    public void Initialize() { throw new NotImplementedException(); }

    public void OnQuit() { throw new NotImplementedException(); }
}
