/*
 * Event argument type adding no members to those of EventArgs.
 */
using System;

public class CasEventArgs : EventArgs
{
}
