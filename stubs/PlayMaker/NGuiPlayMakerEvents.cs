// Stands in for the PlayMaker NGUI add-on's NGuiPlayMakerEvents: an NGUI event's name as an FSM event name.
using System.Text.RegularExpressions;

public enum NGuiPlayMakerEventsEnum { OnClick, OnPress }

public class NGuiPlayMakerEvents
{
    /// <summary>OnClick gives "NGUI / ON CLICK".</summary>
    public static string GetFsmEventEnumValue(NGuiPlayMakerEventsEnum nguiEvent)
    {
        return "NGUI / " + Regex.Replace(nguiEvent.ToString(), "(?<=[a-z])(?=[A-Z])", " ").ToUpperInvariant();
    }
}
