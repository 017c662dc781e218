/*
 * Keeps a serialized list of EventDelegate entries that can be filled in the Inspector or added at
 * runtime, and runs them all together when StartEvent is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class AddEventDelegate : MonoBehaviour
{
    public List<EventDelegate> _event = new List<EventDelegate>();

    public void AddEvent(EventDelegate eventdelegate)
    {
        // Null entries and ones the list already contains are ignored, so adding the same delegate
        // twice still runs it once.
        if (eventdelegate != null && !_event.Contains(eventdelegate))
        {
            _event.Add(eventdelegate);
        }
    }

    public void AddEvent(EventDelegate.Callback callback)
    {
        EventDelegate eventdelegate = new EventDelegate(callback);
        if (eventdelegate != null && !_event.Contains(eventdelegate))
        {
            _event.Add(eventdelegate);
        }
    }

    public void StartEvent()
    {
        EventDelegate.Execute(_event);
    }
}
