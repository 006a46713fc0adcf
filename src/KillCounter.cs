using System;

public class KillCounter
{
    public void AddKillCount(int livingID) { throw new NotImplementedException(); }
}
