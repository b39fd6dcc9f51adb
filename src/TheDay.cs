/// <summary>
/// Holder for a day's index, date text and weekday text.
/// </summary>
public class TheDay
{
    public int index;
    public string dt;
    public string week;
}
