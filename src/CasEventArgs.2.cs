using System;

public class CasEventArgs : EventArgs
{
    public CasEventArgs()
    {
    }
}
