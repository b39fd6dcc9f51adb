/// <summary>
/// Signature for handlers that take the sender and CasEventArgs, returning nothing.
/// </summary>
public delegate void CasChangedEventHandler(object sender, CasEventArgs e);
